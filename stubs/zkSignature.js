// Stand-in for the third-party zkSignature script, which no registry serves. It has only the
// members the project calls and hands the drawing on to the npm package signature_pad.
// The pad's canvas goes into the div with id "canvas"; save() puts its PNG into the img with id
// "saveSignature".
window.zkSignature = (function () {
    var pad = null;

    return {
        // The first call creates the canvas and its pad; every call arms the pad for strokes.
        capture: function () {
            if (!pad) {
                var canvas = document.createElement("canvas");
                canvas.width = 460;
                canvas.height = 184;
                canvas.style.border = "1px solid #000";
                var div = document.getElementById("canvas");
                div.textContent = "";
                div.appendChild(canvas);
                pad = new SignaturePad(canvas);
            }
            pad.on();
        },
        // Empties the pad and leaves it inactive until the next capture.
        clear: function () {
            pad.clear();
            pad.off();
        },
        save: function () {
            document.getElementById("saveSignature").src = pad.toDataURL("image/png");
        }
    };
})();
