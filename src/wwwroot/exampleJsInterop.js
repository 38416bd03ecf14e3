// Builds the assignment PDF for the page with jsPDF, one call per element. createPDF starts the
// document that the other calls draw on; coordinates and sizes are millimetres on an A4 page.
window.exampleJsFunctions = (function () {
    var doc = null;

    return {
        createPDF: function () {
            doc = new window.jspdf.jsPDF({ orientation: "portrait", unit: "mm", format: "a4" });
        },
        // text holds several lines joined by newlines; a maxWidth of 0 means no wrapping.
        addText: function (text, fontSize, lineHeightFactor, x, y, align, maxWidth) {
            doc.setFontSize(fontSize);
            doc.setLineHeightFactor(lineHeightFactor);
            doc.text(text, x, y, { align: align, maxWidth: maxWidth });
        },
        addLogo: function (x, y, w, h) {
            doc.addImage(document.getElementById("imgLogo"), "PNG", x, y, w, h);
        },
        // style "DF" fills and outlines the box, "S" only outlines it.
        addRect: function (x, y, w, h, style) {
            doc.rect(x, y, w, h, style);
        },
        addSignature: function (x, y, w, h) {
            zkSignature.save();
            doc.addImage(document.getElementById("saveSignature").src, "PNG", x, y, w, h);
        },
        savePDF: function (fileName) {
            doc.save(fileName);
        },
        doNothing: function () {
        }
    };
})();
