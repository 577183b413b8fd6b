<%@ Control Language="C#" Inherits="development.search.Form" %>
<div class="ess-form">
    <asp:Label ID="SearchLabel" runat="server" AssociatedControlID="SearchQuery" Text='<%# Translate("/siteseeker/search/searchlabel") %>' />
    <asp:TextBox ID="SearchQuery" runat="server" CssClass="ess-query" />
    <asp:Button ID="SearchButton" runat="server" CssClass="ess-button" OnClick="SearchButton_Click" Text='<%# Translate("/siteseeker/search/searchbutton") %>' />
    <asp:HyperLink ID="HelpLink" runat="server" NavigateUrl='<%# HelpLinkUrl %>' Visible='<%# ShowHelpLink %>' Text='<%# Translate("/siteseeker/search/help") %>' />

    <asp:Panel ID="CategoryPanel" runat="server" CssClass="ess-form-categories" Visible='<%# Connector.ModuleContext.FormShowCategories %>'>
        <asp:RadioButton ID="CategoryAny" runat="server" GroupName="Category" Checked='<%# Connector.SearchRequest.Categories.IsEmpty() %>' />
        <asp:RadioButton ID="CategoryLimit" runat="server" GroupName="Category" />
        <asp:Repeater ID="GroupsRepeater" runat="server" OnItemDataBound="GroupsRepeater_OnItemDataBound">
            <ItemTemplate>
                <fieldset><legend><%# Eval("NameHtml") %></legend>
                    <asp:CheckBoxList ID="CategoriesCheckBoxList" runat="server" ClientIDMode="AutoID" DataTextField="Name" DataValueField="ID" RepeatLayout="Flow" OnDataBound="CategoriesCheckBoxList_OnDataBound" />
                </fieldset>
            </ItemTemplate>
        </asp:Repeater>
    </asp:Panel>

    <asp:Panel ID="FileFormatPanel" runat="server" CssClass="ess-form-fileformats" Visible='<%# Connector.ModuleContext.FormShowFileFormats %>'>
        <asp:RadioButtonList ID="FileFormats" runat="server" DataTextField="Key" DataValueField="ID" RepeatLayout="Flow" RepeatDirection="Horizontal" OnDataBound="FileFormats_OnDataBound" />
    </asp:Panel>

    <asp:Panel ID="AgePanel" runat="server" CssClass="ess-form-ages" Visible='<%# Connector.ModuleContext.FormShowDates %>'>
        <asp:RadioButtonList ID="Ages" runat="server" DataTextField="Key" DataValueField="ID" RepeatLayout="Flow" RepeatDirection="Horizontal" OnDataBound="Ages_OnDataBound" />
    </asp:Panel>

    <asp:Panel ID="LanguagePanel" runat="server" CssClass="ess-form-languages" Visible='<%# Connector.ModuleContext.FormShowLanguages %>'>
        <asp:RadioButton ID="LanguageAny" runat="server" GroupName="Language" Checked='<%# Connector.SearchRequest.Language.IsAny %>' />
        <asp:RadioButton ID="LanguageLimit" runat="server" GroupName="Language" />
        <asp:DropDownList ID="LanguageSel" runat="server" DataTextField="Name" DataValueField="ID" />
    </asp:Panel>

    <asp:Panel ID="StemmingPanel" runat="server" CssClass="ess-form-stemming" Visible='<%# Connector.ModuleContext.FormShowStemming %>'>
        <asp:RadioButton ID="StemmingOn" runat="server" GroupName="Stemming" Checked='<%# Connector.SearchRequest.UseStemming %>' />
        <asp:RadioButton ID="StemmingOff" runat="server" GroupName="Stemming" Checked='<%# !Connector.SearchRequest.UseStemming %>' />
    </asp:Panel>
</div>
