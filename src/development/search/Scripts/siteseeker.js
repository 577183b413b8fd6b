// Click tracking for the search result: the page load is registered at once, and each click on
// a link that carries data-ess-click (hits and best bets) is sent to the click counter.
function essSendClick(url) {
    if (navigator.sendBeacon)
        navigator.sendBeacon(url);
    else
        new Image().src = url;
}

function essActivateClickTracking(url) {
    essSendClick(url);
    document.addEventListener('mousedown', function (e) {
        var link = e.target.closest ? e.target.closest('a[data-ess-click]') : null;
        if (link)
            essSendClick(link.getAttribute('data-ess-click'));
    }, true);
}
