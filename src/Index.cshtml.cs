/*
 * Renders a one-page German form without Razor markup, using a hand-built render tree. It has nine
 * text inputs, four consent checkboxes, a signature area driven through JavaScript interop, and
 * three buttons. Each input is bound two ways to a property of the component through onchange
 * binders, so button handlers always read what the user last entered. After the first render,
 * OnAfterRender starts signature capture once. The save button runs CreatePDF, which lays the
 * document out top to bottom through a chain of awaited interop calls and a running vertical
 * position, then saves it under a name built from the licence plate. Any exception from that chain
 * is shown as plain text at the bottom of the page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.JSInterop;

using MyWebApp.Shared;

namespace MyWebApp.Pages
{
    #region [Classes]
    /// <summary>
    /// The component is served at the root path and rendered inside MainLayout.
    /// </summary>
    [Layout(typeof(MainLayout))]
    [Route("/")]
    public class Index : ComponentBase
    {

        /// <summary>
        /// Each string property backs one text input and starts empty, so the inputs first render
        /// blank and CreatePDF never receives a null from these defaults.
        /// </summary>
        string Name { get; set; } = string.Empty;

        string InsuranceNo { get; set; } = string.Empty;

        string CaseNo { get; set; } = string.Empty;

        string OpponentName { get; set; } = string.Empty;

        string OpponentLicPlate { get; set; } = string.Empty;

        string DamageDay { get; set; } = string.Empty;

        string DamageLoc { get; set; } = string.Empty;

        string VictimsName { get; set; } = string.Empty;

        /// <summary>
        /// The prefix set here is restored by buttonEraseClick, so both literals have to be changed
        /// together.
        /// </summary>
        string ReportNo { get; set; } = "WG-444-";

        /// <summary>
        /// Holds the message of the last exception caught in buttonOkClick. BuildRenderTree adds it
        /// with AddContent, so it is shown as encoded text and not as markup.
        /// </summary>
        string DebugOutput { get; set; } = string.Empty;

        /// <summary>
        /// These four flags back the checkboxes and decide whether CreatePDF draws each box in the
        /// ticked or the unticked style.
        /// </summary>
        bool IsAcceptingPrivacyCond
        {
            set;
            get;
        }

        bool AcceptingCancelDecl
        {
            set;
            get;
        }

        bool AcceptingCancelDecl2
        {
            set;
            get;
        }

        bool Vorsteuerabzugsberechtigt
        {
            set;
            get;
        }

        /// <summary>
        /// Lets OnAfterRender start capture only once per component instance, even though every
        /// bound input change causes another render.
        /// </summary>
        bool signatureActivated = false;

        /// <summary>
        /// Sequence numbers must stay the same for each position so the renderer can diff between
        /// renders. AddTextInput and AddCheckBox each use five numbers (sequence to sequence+4),
        /// and AddButton uses four. That is why the markup after the input at 2 starts at 7, and
        /// the markup after the button at 113 starts at 117.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Static header markup: a logo link that opens in a new tab, followed by a line break.
            builder.AddMarkupContent(0, "<div style=\"text-align: center;\">\r\n   <a target=\"_blank\" rel=\"noopener noreferrer\" href=\"https://www.gutachter.example/\"><img src=\"/images/logo.PNG\" id=\"imgLogo\" alt width=\"200\"></a> \r\n</div>\r\n<br>\r\n");
            builder.AddMarkupContent(1, "<center><H2>Abtretungserklärung</H2></center>\r\n<br>\r\n<br>\r\nVers. des Unfallgegners:\r\n<br>\r\n");
            AddTextInput(builder, 2, "Name", Name, value => Name = value);
            builder.AddMarkupContent(7, "\r\n<br>\r\n<br>\r\nVersicherungsscheinnummer:\r\n<br>\r\n");
            AddTextInput(builder, 8, "InsuranceNo", InsuranceNo, value => InsuranceNo = value);
            builder.AddMarkupContent(13, "\r\n<br>\r\n<br>\r\nSchadennummer:\r\n<br>\r\n");
            AddTextInput(builder, 14, "CaseNo", CaseNo, value => CaseNo = value);
            builder.AddMarkupContent(19, "\r\n<br>\r\n<br>\r\nVersicherungsnehmer (Unfallgegner):\r\n<br>\r\n");
            AddTextInput(builder, 20, "OpponentName", OpponentName, value => OpponentName = value);
            builder.AddMarkupContent(25, "\r\n<br>\r\n<br>\r\nKennz. des Unfallgegners:\r\n<br>\r\n");
            AddTextInput(builder, 26, "OpponentLicPlate", OpponentLicPlate, value => OpponentLicPlate = value);
            builder.AddMarkupContent(31, "\r\n<br>\r\n<br>\r\nSchadentag:\r\n<br>\r\n");
            AddTextInput(builder, 32, "DamageDay", DamageDay, value => DamageDay = value);
            builder.AddMarkupContent(37, "\r\n<br>\r\n<br>\r\nSchadenort:\r\n<br>\r\n");
            AddTextInput(builder, 38, "DamageLoc", DamageLoc, value => DamageLoc = value);
            builder.AddMarkupContent(43, "\r\n<br>\r\n<br>\r\nName des Geschädigten:\r\n<br>\r\n");
            AddTextInput(builder, 44, "VictimsName", VictimsName, value => VictimsName = value);
            builder.AddMarkupContent(49, "\r\n<br>\r\n<br>\r\nGutachten-Nr.:\r\n<br>\r\n");
            AddTextInput(builder, 50, "ReportNo", ReportNo, value => ReportNo = value);
            builder.AddMarkupContent(55, "\r\n<br>\r\n<br>\r\n<br>\r\n\r\n");
            // This collapsible text has the same wording as declaration1 in CreatePDF. The PDF
            // does not read the page, so a change to the wording must be made in both places.
            builder.AddMarkupContent(56,
                "<details>\r\n" +
                "    <summary>Hiermit beauftrage ich das oben genannte Kfz-Sachverständigenbüro, ein Gutachten zur Schadenhöhe zu erstellen. </summary>\r\n" +
                "    <small>\r\n" +
                "        Das Sachverständigenbüro berechnet sein Honorar in Anlehnung an die Schadenhöhe gemäß Honorartabelle des Sachverständigenbüros zzgl. erforderlicher Nebenkosten.\r\n" +
                "        Ich trete hiermit meinen Schadensersatzanspruch auf Erstattung der Sachverständigenkosten in Höhe des Bruttoendbetrages der Rechnung des beauftragten Sachverständigenbüros –\r\n" +
                "        bzw. Nettoendbetrages bei Vorsteuerabzugsberechtigung – unwiderruflich erstrangig erfüllungshalber gegen den Fahrer, den Halter und den Versicherer des unfallbeteiligten Fahrzeuges an\r\n" +
                "        das Kfz-Sachverständigenbüro ab.\r\n" +
                "        <br>\r\n" +
                "        Hiermit weise ich den regulierungspflichtigen Versicherer an, die Sachverständigenkosten unmittelbar an das von mir beauftragte Sachverständigenbüro zu zahlen.\r\n" +
                "        Das Kfz-Sachverständigenbüro ist berechtigt, diese Abtretung den Anspruchsgegnern offen zu legen und den erfüllungshalber abgetretenen Anspruch auf Erstattung der Sachverständigenkosten gegenüber den Anspruchsgegnern im eigenen Namen geltend zu machen. Durch diese Abtretung werden die Ansprüche des Kfz-Sachverständigenbüros aus dem\r\n" +
                "        Sachverständigenvertrag gegen mich nicht berührt. Es kann die Ansprüche gegen mich geltend machen, wenn und soweit der regulierungspflichtige Versicherer keine Zahlung oder lediglich\r\n" +
                "        eine Teilzahlung leistet.\r\n" +
                "    </small>\r\n" +
                "</details>\r\n<br>\r\n");

            // OpenElement and CloseElement calls must pair up: table, tr and td are opened here
            // and closed later, in the order td, tr, table. The second cell comes as a markup
            // string that carries its own td tags, so it needs no CloseElement.
            builder.OpenElement(57, "table");
            builder.AddMarkupContent(58, "\r\n    ");
            builder.OpenElement(59, "tr");
            builder.AddMarkupContent(60, "\r\n        ");
            builder.OpenElement(61, "td");
            builder.AddAttribute(62, "width", "50");
            // Uses sequence numbers 63 to 67, so the text that follows starts at 68.
            AddCheckBox(builder, 63, "Checkbox1", IsAcceptingPrivacyCond, value => IsAcceptingPrivacyCond = value);
            // Adds two literal spaces after the checkbox inside the first cell.
            builder.AddContent(68, "  ");
            builder.CloseElement();
            builder.AddMarkupContent(69, "\r\n        ");
            builder.AddMarkupContent(70,
                "<td>\r\n" +
                "            <details>\r\n" +
                "                <summary>Ich willige in die Weitergabe personenbezogener Daten ein</summary>\r\n" +
                "                <small>\r\n" +
                "                    Ich erkläre hiermit meine Einwilligung, dass meine personenbezogenen Daten im Rahmen der Erstellung des von mir beauftragten Schadengutachtens an die von mir\r\n" +
                "                    beauftragte Reparaturwerkstatt und die von mir beauftragte Anwaltskanzlei sowie an die regulierungspflichtige Versicherung zum Zwecke der Schadenregulierung weitergeleitet\r\n" +
                "                    werden. Ich kann meine Einwilligung jederzeit mit Wirkung für die Zukunft gegenüber dem beauftragten Sachverständigen widerrufen.\r\n" +
                "                </small>\r\n" +
                "            </details>\r\n" +
                "        </td>\r\n    ");
            // Closes the tr. The td opened at 111 was already closed at 115.
            builder.CloseElement();
            builder.AddMarkupContent(71, "\r\n");
            builder.CloseElement();

            // Static notice about the right of withdrawal, placed between the two tables.
            builder.AddMarkupContent(72,
                "\r\n<br>\r\nWird der Vertrag außerhalb der Geschäftsräume des oben genannten Sachverständigenbüros geschlossen, haben Kunden, die Verbraucher sind, ein 14-tägiges Widerrufsrecht. Über die\r\n" +
                "Bedingungen, die Fristen und das Verfahren für die Ausübung des Widerrufsrechts ist der Kunde vor Erteilung des Auftrages separat informiert worden.\r\n");

            // The second table has three rows. Each row follows the same pattern: an element-built
            // td with a checkbox, closed right after it, and then a markup td with the text.
            builder.OpenElement(73, "table");
            builder.AddMarkupContent(74, "\r\n    ");
            builder.OpenElement(75, "tr");
            builder.AddMarkupContent(76, "\r\n        ");
            builder.OpenElement(77, "td");
            builder.AddAttribute(78, "width", "50");
            // Uses 79 to 83, so the markup after it starts at 84. Rows 2 and 3 follow the same gap
            // (91 to 95 then 96, 103 to 107 then 108).
            AddCheckBox(builder, 79, "Checkbox2", AcceptingCancelDecl, value => AcceptingCancelDecl = value);
            builder.CloseElement();
            builder.AddMarkupContent(84, "\r\n        ");
            builder.AddMarkupContent(85, "<td>Ich bestätige, dass ich die Widerrufsbelehrung und das Muster-Widerrufsformular erhalten habe.</td>\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(86, "\r\n    ");
            builder.OpenElement(87, "tr");
            builder.AddMarkupContent(88, "\r\n        ");
            builder.OpenElement(89, "td");
            builder.AddAttribute(90, "width", "50");
            AddCheckBox(builder, 91, "Checkbox3", AcceptingCancelDecl2, value => AcceptingCancelDecl2 = value);
            builder.CloseElement();
            builder.AddMarkupContent(96, "\r\n        ");
            builder.AddMarkupContent(97,
                "<td>\r\n" +
                "            <details>\r\n" +
                "                <summary>Die Gutachtenerstellung ist vor Ablauf der Widerrufsfrist zu beginnen</summary>\r\n" +
                "                <small>\r\n" +
                "                    In Kenntnis der Widerrufsbelehrung fordere ich das beauftragte Sachverständigenbüro auf, mit der Gutachtenerstellung bereits vor Ablauf der Widerrufsfrist zu beginnen. Mir ist\r\n" +
                "                    bewusst, dass ich bei vollständiger Vertragserfüllung durch den Unternehmer mein Widerrufsrecht verliere. Mir ist weiter bewusst, dass ich für den Fall, dass ich vor\r\n" +
                "                    vollständiger Vertragserfüllung den Vertrag widerrufe, für die bis zum Widerruf bereits erbrachten Leistungen einen Wertersatz zu leisten habe.\r\n" +
                "                </small>\r\n" +
                "            </details>\r\n" +
                "        </td>\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(98, "\r\n    ");
            builder.OpenElement(99, "tr");
            builder.AddMarkupContent(100, "\r\n        ");
            builder.OpenElement(101, "td");
            builder.AddAttribute(102, "width", "50");
            AddCheckBox(builder, 103, "Checkbox4", Vorsteuerabzugsberechtigt, value => Vorsteuerabzugsberechtigt = value);
            builder.CloseElement();
            builder.AddMarkupContent(108, "\r\n        ");
            builder.AddMarkupContent(109, "<td>Ich bin Vorsteuerabzugsberechtigt.</td>\r\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(110, "\r\n\r\n");
            // Closes the table. Each of its tr elements was already closed after its markup cell.
            builder.CloseElement();

            builder.AddMarkupContent(111, "\r\n\r\n\r\n\r\n<br>\r\n<br>\r\n\r\n");
            // Markup only. The component never reads the signature back. CreatePDF puts it into
            // the document through the addSignature interop call, which is passed only a position
            // and a size.
            builder.AddMarkupContent(112,
                "<div id=\"wrapper\">\r\n" +
                "    <p><strong>Unterschrift</strong></p>\r\n" +
                "    <div id=\"canvas\">\r\n" +
                "        Canvas is not supported.\r\n" +
                "    </div>\r\n" +
                "    <img id=\"saveSignature\" alt=\"Saved image png\" style=\"display:none\">\r\n" +
                "</div>\r\n");
            // Uses sequence numbers 113 to 116.
            AddButton(builder, 113, buttonEraseSignatureClick, "\r\n    Unterschrift löschen\r\n");
            builder.AddMarkupContent(117, "\r\n<br><br>\r\n");
            AddButton(builder, 118, buttonEraseClick, "\r\n    Neues Formular\r\n");
            builder.AddMarkupContent(122, "\r\n<br><br>\r\n");
            AddButton(builder, 123, buttonOkClick, "\r\n    Speichern\r\n");
            builder.AddMarkupContent(127, "\r\n<br>\r\n<br>");
            // Added last, so an error message appears below the buttons. With the empty default,
            // nothing visible is rendered.
            builder.AddContent(128, DebugOutput);
        }

        /// <summary>
        /// Emits a text input whose value attribute holds the current property value. The onchange
        /// binder converts the posted value to a string and passes it to setter.
        /// SetUpdatesAttributeName("value") tells the renderer that this event changes the value
        /// attribute, so what the user typed stays in the DOM and is not overwritten. Callers must
        /// leave five sequence numbers free from sequence onward.
        /// </summary>
        void AddTextInput(RenderTreeBuilder builder, int sequence, string id, string value, Action<string> setter)
        {
            builder.OpenElement(sequence, "input");
            builder.AddAttribute(sequence + 1, "id", id);
            builder.AddAttribute(sequence + 2, "type", "text");
            builder.AddAttribute(sequence + 3, "value", BindConverter.FormatValue(value));
            // The binder is created with this as receiver, so the component re-renders after
            // setter runs and the new value shows up in the next BuildRenderTree.
            builder.AddAttribute(sequence + 4, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
        }

        /// <summary>
        /// Same pattern as AddTextInput, but for a bool bound to the checked attribute.
        /// SetUpdatesAttributeName("checked") keeps the ticked state the user set in the DOM.
        /// </summary>
        void AddCheckBox(RenderTreeBuilder builder, int sequence, string id, bool value, Action<bool> setter)
        {
            builder.OpenElement(sequence, "input");
            builder.AddAttribute(sequence + 1, "id", id);
            builder.AddAttribute(sequence + 2, "type", "checkbox");
            builder.AddAttribute(sequence + 3, "checked", BindConverter.FormatValue(value));
            builder.AddAttribute(sequence + 4, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
        }

        /// <summary>
        /// Emits a styled button and uses four sequence numbers. The callback wraps a plain Action
        /// with this as receiver. The component therefore re-renders once the Action returns, which
        /// for the async void handlers below happens at their first await.
        /// </summary>
        void AddButton(RenderTreeBuilder builder, int sequence, Action onClick, string caption)
        {
            builder.OpenElement(sequence, "button");
            builder.AddAttribute(sequence + 1, "class", "btn btn-primary");
            builder.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            // The caption is inserted as markup, so any tags in it would be interpreted.
            builder.AddMarkupContent(sequence + 3, caption);
            builder.CloseElement();
        }

        /// <summary>
        /// The flag, not firstRender, limits the capture call to one time. The flag is set right
        /// after the call starts without awaiting it, so a render that follows straight away does
        /// not start capture again.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (!this.signatureActivated)
            {
                // Starts signature capture on the script side once the markup for the signature
                // area has been rendered.
                JsRuntime.InvokeAsync<object>("zkSignature.capture");
                signatureActivated = true;
            }
            base.OnAfterRender(firstRender);
        }

        /// <summary>
        /// Clears the signature, then starts capture again. The calls are awaited in order, so
        /// capture begins only after the clear has finished.
        /// </summary>
        async void buttonEraseSignatureClick()
        {
            await JsRuntime.InvokeAsync<object>("zkSignature.clear");
            await JsRuntime.InvokeAsync<object>("zkSignature.capture");
        }

        /// <summary>
        /// Resets every field to the same value its initializer gives, including the report number
        /// prefix. All of this runs before the first await, so the automatic re-render after the
        /// click already shows the empty inputs and unticked boxes. Only after that are the
        /// signature cleared and capture restarted.
        /// </summary>
        async void buttonEraseClick()
        {
            Name = string.Empty;
            InsuranceNo = string.Empty;
            CaseNo = string.Empty;
            OpponentName = string.Empty;
            OpponentLicPlate = string.Empty;
            DamageDay = string.Empty;
            DamageLoc = string.Empty;
            VictimsName = string.Empty;
            ReportNo = "WG-444-";
            IsAcceptingPrivacyCond = false;
            AcceptingCancelDecl = false;
            AcceptingCancelDecl2 = false;
            Vorsteuerabzugsberechtigt = false;
            await JsRuntime.InvokeAsync<object>("zkSignature.clear");
            await JsRuntime.InvokeAsync<object>("zkSignature.capture");
        }

        /// <summary>
        /// Any exception thrown by CreatePDF or by the following interop call ends up in the catch
        /// block. Because it is handled after the automatic re-render has already run,
        /// StateHasChanged is needed to show DebugOutput.
        /// </summary>
        async void buttonOkClick()
        {
            try
            {
                await CreatePDF();
                await JsRuntime.InvokeAsync<object>("exampleJsFunctions.doNothing");
            }
            catch (Exception x)
            {
                DebugOutput = x.Message;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Starts a new document through createPDF, builds the text blocks, places each block with
        /// awaited interop calls in page order, and saves at the end. The calls must stay in this
        /// order, because the script gets no identifier for the document and receives only one call
        /// after another.
        /// </summary>
        async Task CreatePDF()
        {
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.createPDF");

            // Letterhead block. The empty AppendLine adds a blank spacer line between the address
            // and the contact lines.
            StringBuilder letterhead = new StringBuilder();
            letterhead.AppendLine("staatl.gepr.Techniker Max Muster");
            letterhead.AppendLine("Musterstraße 1");
            letterhead.AppendLine("12345 Musterstadt");
            letterhead.AppendLine("");
            letterhead.AppendLine("Telefon: 01234/567890");
            letterhead.AppendLine("Fax: 01234/567891");
            letterhead.AppendLine("Mobil: 0170/0000000");
            letterhead.AppendLine("E-Mail: info@gutachter.example");

            // labels and entries each have nine lines in the same order. They are drawn at the
            // same y with the same size and spacing arguments (12 and 1.75): labels right-aligned
            // at x 90 and entries left-aligned at x 100, so line n of one sits beside line n of
            // the other. An empty entry still adds a line, which keeps the rows aligned. A new
            // field needs a line at the same position in both.
            StringBuilder labels = new StringBuilder();
            labels.AppendLine("Vers. des Unfallgegners:");
            labels.AppendLine("Versicherungsscheinnummer:");
            labels.AppendLine("Schadennummer:");
            labels.AppendLine("Versicherungsnehmer (Unfallgegner):");
            labels.AppendLine("Kennz. des Unfallgegners:");
            labels.AppendLine("Schadentag:");
            labels.AppendLine("Schadenort:");
            labels.AppendLine("Name des Geschädigten:");
            labels.AppendLine("Gutachten-Nr.:");

            StringBuilder entries = new StringBuilder();
            entries.AppendLine(this.Name);
            entries.AppendLine(this.InsuranceNo);
            entries.AppendLine(this.CaseNo);
            entries.AppendLine(this.OpponentName);
            entries.AppendLine(this.OpponentLicPlate);
            entries.AppendLine(this.DamageDay);
            entries.AppendLine(this.DamageLoc);
            entries.AppendLine(this.VictimsName);
            entries.AppendLine(this.ReportNo);

            // The same text as the first collapsible section on the page, wrapped by hand into
            // lines for the document.
            StringBuilder declaration1 = new StringBuilder();
            declaration1.AppendLine("Aus Anlass des oben beschriebenen Schadenfalles beauftrage ich das oben genannte Kfz-Sachverständigenbüro,");
            declaration1.AppendLine("ein Gutachten zur Schadenhöhe zu erstellen. Das Sachverständigenbüro berechnet sein Honorar in Anlehnung an");
            declaration1.AppendLine("die Schadenhöhe gemäß Honorartabelle des Sachverständigenbüros zzgl. erforderlicher Nebenkosten.");
            declaration1.AppendLine("Ich trete hiermit meinen Schadensersatzanspruch auf Erstattung der Sachverständigenkosten in Höhe des Bruttoendbetrages");
            declaration1.AppendLine("der Rechnung des beauftragten Sachverständigenbüros – bzw. Nettoendbetrages bei Vorsteuerabzugsberechtigung – unwiderruflich ");
            declaration1.AppendLine("erstrangig erfüllungshalber gegen den Fahrer, den Halter und den Versicherer des unfallbeteiligten Fahrzeuges an das ");
            declaration1.AppendLine("Kfz-Sachverständigenbüro ab.");
            declaration1.AppendLine("Hiermit weise ich den regulierungspflichtigen Versicherer an, die Sachverständigenkosten unmittelbar an das von mir");
            declaration1.AppendLine("beauftragte Sachverständigenbüro zu zahlen.");
            declaration1.AppendLine("Das Kfz-Sachverständigenbüro ist berechtigt, diese Abtretung den Anspruchsgegnern offen zu legen und den erfüllungshalber");
            declaration1.AppendLine("abgetretenen Anspruch auf Erstattung der Sachverständigenkosten gegenüber den Anspruchsgegnern im eigenen Namen geltend zu machen.");
            declaration1.AppendLine("Durch diese Abtretung werden die Ansprüche des Kfz-Sachverständigenbüros aus dem Sachverständigenvertrag gegen mich nicht berührt.");
            declaration1.AppendLine("Es kann die Ansprüche gegen mich geltend machen, wenn und soweit der regulierungspflichtige Versicherer keine Zahlung oder lediglich");
            declaration1.AppendLine("eine Teilzahlung leistet.");

            StringBuilder declaration2 = new StringBuilder();
            declaration2.AppendLine("Ich erkläre hiermit meine Einwilligung, dass meine personenbezogenen Daten im Rahmen der Erstellung des von mir beauftragten");
            declaration2.AppendLine("Schadengutachtens an die von mir beauftragte Reparaturwerkstatt und die von mir beauftragte Anwaltskanzlei sowie an die regulierungspflichtige");
            declaration2.AppendLine("Versicherung zum Zwecke der Schadenregulierung weitergeleitet werden. Ich kann meine Einwilligung jederzeit mit Wirkung");
            declaration2.AppendLine("für die Zukunft gegenüber dem beauftragten Sachverständigen widerrufen.");

            StringBuilder declaration3 = new StringBuilder();
            declaration3.AppendLine("Ich bestätige, dass ich die Widerrufsbelehrung und das Muster-Widerrufsformular erhalten habe.");

            StringBuilder declaration4 = new StringBuilder();
            declaration4.AppendLine("In Kenntnis der Widerrufsbelehrung fordere ich das beauftragte Sachverständigenbüro auf, mit der Gutachtenerstellung bereits vor Ablauf");
            declaration4.AppendLine("der Widerrufsfrist zu beginnen. Mir ist bewusst, dass ich bei vollständiger Vertragserfüllung durch den Unternehmer mein Widerrufsrecht verliere.");
            declaration4.AppendLine("Mir ist weiter bewusst, dass ich für den Fall, dass ich vor vollständiger Vertragserfüllung den Vertrag widerrufe, für die bis zum Widerruf bereits");
            declaration4.AppendLine("erbrachten Leistungen einen Wertersatz zu leisten habe.");


            // y is the running vertical position, and each increment makes room for the block
            // placed before it. Traced through: letterhead 30, title 74, label table 84,
            // declaration1 152, privacy box 189, withdrawal heading 209, its box 211, second
            // heading 223, its box 225, tax box 241, signature 246, date 279.
            int y = 30;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", letterhead.ToString(), 10, 1.25, 20, y, "left", 0);
            // The logo goes to the right of the letterhead at x 120, and 5 units higher (y 25).
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addLogo", 120, y - 5, 70, 35);

            y += 44;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", "Abtretungserklärung zugunsten des Kfz-Sachverständigen", 16, 1.0, 20, y, "left", 0);

            y += 10;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", labels.ToString(), 12, 1.75, 90, y, "right", 0);
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", entries.ToString(), 12, 1.75, 100, y, "left", 0);

            y += 68;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", declaration1.ToString(), 8, 1.15, 20, y, "justify", 170);

            y += 37;
            // A 3-by-3 box at x 20, drawn with style DF when the box was ticked and S when not, so
            // the document reflects the checkbox. Its text starts at x 30, beside the box, and 3
            // units lower.
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addRect", 20, y, 3, 3, IsAcceptingPrivacyCond ? "DF" : "S");
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", declaration2.ToString(), 8, 1.15, 30, y + 3, "justify", 160);

            y += 20;
            // Heading for the two withdrawal declarations. y then moves down by 2 so the box sits
            // just below it.
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", "Nur bei Auftragserteilung außerhalb der Geschäftsräume", 10, 2.0, 20, y, "left", 0);
            y += 2;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addRect", 20, y, 3, 3, AcceptingCancelDecl ? "DF" : "S");
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", declaration3.ToString(), 8, 1.15, 30, y + 3, "justify", 160);

            y += 12;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", "Erklärung des Kunden zur Ausführung der beauftragten Arbeiten vor Ablauf der Widerrufsfrist", 10, 1.25, 20, y, "left", 0);
            y += 2;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addRect", 20, y, 3, 3, AcceptingCancelDecl2 ? "DF" : "S");
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", declaration4.ToString(), 8, 1.15, 30, y + 3, "justify", 160);

            y += 16;
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addRect", 20, y, 3, 3, Vorsteuerabzugsberechtigt ? "DF" : "S");
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", "Ich bin Vorsteuerabzugsberechtigt", 8, 1.15, 30, y + 3, "justify", 160);

            y += 5;
            // Places the captured signature at x 50 with a size of 92 by 36.8, so it spans y 246
            // to 282.8.
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addSignature", 50, y, 92, 36.8);

            y += 33;
            // The date is taken from the local clock of the machine running the component,
            // formatted as day.month.year and followed by a comma. It sits at x 20, left of the
            // signature area.
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.addText", DateTime.Now.ToString("dd.MM.yyyy") + ",", 12, 1.75, 20, y, "left", 0);

            // Any() on a string is true when it has at least one character, whitespace included.
            // For example, a plate of "AB 12" gives "AB 12.pdf", while an empty plate gives
            // "doc.pdf".
            await JsRuntime.InvokeAsync<object>("exampleJsFunctions.savePDF", OpponentLicPlate.Any() ? OpponentLicPlate + ".pdf" : "doc.pdf");
        }

        /// <summary>
        /// Supplied by dependency injection before the lifecycle methods run, so OnAfterRender and
        /// the handlers can use it.
        /// </summary>
        [Inject]

        IJSRuntime JsRuntime { get; set; }
    }

    #endregion
}
