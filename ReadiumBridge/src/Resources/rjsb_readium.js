// Readium's side in the page. It creates the engine's Readium over the reader element and
// defines window._rjsb with readium.openPackageDocument/closePackageDocument, which Readium.cs
// calls. It evaluates to true when the engine (ReadiumSDK and Readium) is loaded, and otherwise
// to false without defining anything.
(function () {
    if (typeof ReadiumSDK === "undefined" || typeof Readium === "undefined")
        return false;

    var readium = new Readium({}, { el: "#epub-reader-frame" });
    ReadiumSDK.reader = readium.reader;

    window._rjsb = {
        readium: {
            openPackageDocument: function (bookRoot, callback, openPageRequest) {
                readium.openPackageDocument(bookRoot, callback, openPageRequest);
            },
            closePackageDocument: function () {
                readium.closePackageDocument();
            }
        }
    };
    return true;
})();
