// Query completion: the autocomplete plug-in asks the module's endpoint for suggestions as one
// types in the search field, and choosing one searches it.
function essQueryCompletion(fieldSelector, buttonSelector, language, serviceUrl) {
    jQuery(fieldSelector).autocomplete({
        serviceUrl: serviceUrl,
        paramName: 'q',
        params: { ilang: language },
        minChars: 1,
        onSelect: function () {
            jQuery(buttonSelector).first().click();
        }
    });
}
