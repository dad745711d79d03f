// AnnotationsApi's side in the page. It adds to window._rjsb.reader the annotation calls that
// AnnotationsApi sends and hands them to the engine's highlights plugin
// (ReadiumSDK.reader.plugins.highlights). The annotation, selection, link and media events go
// back to AnnotationsApi through the object bound as window._rjsb_asc.
(function () {
    var rdr = ReadiumSDK.reader;
    var highlights = rdr.plugins.highlights;
    var reader = window._rjsb.reader;

    [
        "addHighlight", "addHighlightsForText", "addPlaceholder", "clearSelection", "editAnnotation",
        "getCurrentSelectionCfi", "getHighlight", "getHighlightByPosition", "updateAnnotation",
        "replaceAnnotation", "redrawAnnotations", "removeHighlight", "removeHighlightsByType"
    ].forEach(function (name) {
        reader[name] = function () { return highlights[name].apply(highlights, arguments); };
    });

    // AnnotationsApi sends clearSelection before styles; the plugin takes styles first.
    reader.addSelectionHighlight = function (id, type, clearSelection, styles) {
        return highlights.addSelectionHighlight(id, type, styles, clearSelection);
    };

    // highlights is the JSON text of [{cfi, id, type}] (HighlightMinimalInfo), styles the JSON
    // text of the styles all of them get.
    reader.addHighlights = function (spineIdRef, highlightsJson, stylesJson) {
        var styles = stylesJson ? JSON.parse(stylesJson) : null;
        JSON.parse(highlightsJson).forEach(function (h) {
            highlights.addHighlight(spineIdRef, h.cfi, h.id, h.type, styles);
        });
    };

    function callback(name) {
        var asc = window._rjsb_asc;
        if (asc)
            asc[name].apply(asc, Array.prototype.slice.call(arguments, 1));
    }

    // The plugin's pointer events, named as ReadiumEventType names them.
    var pointerEvents = {
        annotationClicked: "Click", annotationTapped: "Tap", annotationRightClicked: "RightClick",
        annotationHoverIn: "HoverIn", annotationHoverOut: "HoverOut"
    };
    Object.keys(pointerEvents).forEach(function (name) {
        highlights.on(name, function (type, idref, cfi, id, event) {
            callback("annotationEvent", id, type, idref, cfi, event ? event.clientX | 0 : 0, event ? event.clientY | 0 : 0, pointerEvents[name]);
        });
    });

    highlights.on("textSelectionEvent", function (type, startX, startY, endX, endY, highlightInfo) {
        callback("selectionEvent", type, startX | 0, startY | 0, endX | 0, endY | 0, JSON.stringify(highlightInfo));
    });
    highlights.on("annotationEdited", function (highlightInfo, x, y) {
        callback("annotationEdited", JSON.stringify(highlightInfo), x | 0, y | 0);
    });
    // The engine names a link's target by spine item and element id; InternalLinkEventArgs takes
    // the element's CFI (none for a link to the whole item, which opens at its start).
    rdr.on(ReadiumSDK.Events.INTERNAL_LINK_CLICKED, function (idref, elementId) {
        var element = rdr.getElementById(idref, elementId);
        callback("internalLinkClicked", idref, element && rdr.getCfiForElement(element).contentCFI);
    });
    rdr.on(ReadiumSDK.Events.EXTERNAL_LINK_CLICKED, function (href) { callback("externalLinkClicked", href); });
    // media is {type: "audio"|"video", rect: {top, left, width, height}, sources: [...]}.
    rdr.on(ReadiumSDK.Events.EMBEDDED_MEDIA_EVENT, function (idref, cfi, media, eventType) {
        callback("embeddedAudioVideoEvent", idref, cfi, JSON.stringify(media), eventType);
    });
})();
