// ReaderApi's side in the page. window._rjsb.reader takes every call that ReaderApi sends as
// "window._rjsb.reader.<call>" and hands it to the engine's reader (ReadiumSDK.reader) with the
// same arguments. window._rjsb.stringify turns the results into JSON. The reader's events go
// back to ReaderApi through the object bound as window._rjsb_rrc.
(function () {
    var rdr = ReadiumSDK.reader;
    var reader = {};

    [
        "once", "openPageRight", "openPageLeft", "bookmarkCurrentPage", "openSpineItemElementCfi",
        "getLoadedSpineItems", "spine", "package", "updateSettings", "setBookStyles",
        "isCurrentViewFixedLayout", "viewerSettings", "readiumContainerStyleAttributes",
        "getFirstVisibleCfi", "getLastVisibleCfi", "getVisibleCfiFromPoint", "getRangeCfiFromPoints",
        "getImageDataFromPoint", "getLinksFromRangeCfi",
        "playMediaOverlay", "toggleMediaOverlay", "nextMediaOverlay", "previousMediaOverlay",
        "pauseMediaOverlay", "isPlayingMediaOverlay", "isMediaOverlayAvailable",
        "setRenderingRestriction", "clearRenderingRestriction"
    ].forEach(function (name) {
        reader[name] = function () { return rdr[name].apply(rdr, arguments); };
    });

    window._rjsb.reader = reader;

    // JSON of obj that leaves out functions, the keys in blacklist and any object met a second
    // time (the engine's models point back at their parents), and that adds to each object the
    // result of those of its functions named in getters.
    window._rjsb.stringify = function (obj, getters, blacklist) {
        var seen = [];
        return JSON.stringify(obj, function (key, value) {
            if (blacklist && blacklist.indexOf(key) !== -1)
                return undefined;
            if (value === null || typeof value !== "object")
                return value;
            if (seen.indexOf(value) !== -1)
                return undefined;
            seen.push(value);
            if (!getters || Array.isArray(value))
                return value;
            var flat = {};
            for (var k in value)
                flat[k] = value[k];
            getters.forEach(function (name) {
                if (typeof value[name] === "function")
                    flat[name] = value[name]();
            });
            return flat;
        });
    };

    function callback(name) {
        var rrc = window._rjsb_rrc;
        if (rrc)
            rrc[name].apply(rrc, Array.prototype.slice.call(arguments, 1));
    }

    rdr.on(ReadiumSDK.Events.PAGINATION_CHANGED, function () { callback("paginationChanged", rdr.bookmarkCurrentPage()); });
    rdr.on(ReadiumSDK.Events.CONTENT_DOCUMENT_LOAD_START, function () { callback("contentDocumentLoadStart"); });
    rdr.on(ReadiumSDK.Events.CONTENT_DOCUMENT_LOADED, function () { callback("contentDocumentLoaded"); });
    rdr.on(ReadiumSDK.Events.FXL_VIEW_RESIZED, function () { callback("viewResized"); });
})();
