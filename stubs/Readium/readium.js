// Stand-in for the Readium-1 reading engine (readium-js with readium-shared-js: the globals
// ReadiumSDK and Readium, the reader view and its highlights plugin) that the ReadiumBridge
// scripts drive. It reads an unpacked ePub over a synchronous XMLHttpRequest and lays nothing
// out: every <p> of a content document is one page, whose content CFI is /4/{2n+2}/1:0, and
// nothing can be selected, clicked or played, so no point, image, selection or media overlay
// query finds anything. An element is the <p> that holds it (or, outside every <p>, the next
// one), and the links in a range are the <a href> in its paragraphs.
(function (global) {
    var Events = {
        PAGINATION_CHANGED: "PaginationChanged",
        SETTINGS_APPLIED: "SettingsApplied",
        FXL_VIEW_RESIZED: "FXLViewResized",
        CONTENT_DOCUMENT_LOAD_START: "ContentDocumentLoadStart",
        CONTENT_DOCUMENT_LOADED: "ContentDocumentLoaded",
        INTERNAL_LINK_CLICKED: "InternalLinkClicked",
        EXTERNAL_LINK_CLICKED: "ExternalLinkClicked",
        EMBEDDED_MEDIA_EVENT: "EmbeddedMediaEvent"
    };

    function Emitter(target) {
        var handlers = {};
        target.on = function (name, fn) { (handlers[name] = handlers[name] || []).push(fn); };
        target.off = function (name, fn) { handlers[name] = (handlers[name] || []).filter(function (h) { return h !== fn; }); };
        target.once = function (name, fn) {
            target.on(name, function h() { target.off(name, h); fn.apply(target, arguments); });
        };
        target.emit = function (name) {
            var args = Array.prototype.slice.call(arguments, 1);
            (handlers[name] || []).slice().forEach(function (h) { h.apply(target, args); });
        };
    }

    function load(url) {
        var xhr = new XMLHttpRequest();
        xhr.open("GET", url, false);
        xhr.send();
        if (xhr.status !== 200)
            throw new Error("Cannot load " + url + " (" + xhr.status + ")");
        return xhr.responseText;
    }

    function tags(xml, name) { return xml.match(new RegExp("<" + name + "\\b[^>]*>", "g")) || []; }

    function attr(tag, name) {
        var m = new RegExp("\\s" + name + "=\"([^\"]*)\"").exec(tag || "");
        return m ? m[1] : undefined;
    }

    function SpineItem(spine, index, itemref, item) {
        var self = this;
        this.spine = spine;
        this.idref = attr(itemref, "idref");
        this.href = item.href;
        this.index = index;
        this.linear = attr(itemref, "linear") || "yes";
        this.media_overlay_id = item.media_overlay;
        this.media_type = item.media_type;
        (attr(itemref, "properties") || "").replace(/rendition:(\w+)-(\S+)/g, function (m, name, value) { self["rendition_" + name] = value; });
        (attr(itemref, "properties") || "").replace(/page-spread-\w+/, function (m) { self.page_spread = m; });

        function rendition(name) { return self["rendition_" + name] || spine.package["rendition_" + name]; }
        this.isLeftPage = function () { return self.page_spread === "page-spread-left"; };
        this.isRightPage = function () { return self.page_spread === "page-spread-right"; };
        this.isCenterPage = function () { return self.page_spread === "page-spread-center"; };
        this.isFixedLayout = function () { return rendition("layout") === "pre-paginated"; };
        this.isReflowable = function () { return !self.isFixedLayout(); };
        this.isFlowScrolledContinuous = function () { return rendition("flow") === "scrolled-continuous"; };
        this.isFlowScrolledDoc = function () { return rendition("flow") === "scrolled-doc"; };
        this.isRenditionSpreadAllowed = function () { return rendition("spread") !== "none"; };
    }

    function Package(opfUrl, opf) {
        var self = this, manifest = {}, rendition = {}, spineTag = tags(opf, "spine")[0];
        tags(opf, "item").forEach(function (t) {
            manifest[attr(t, "id")] = { href: attr(t, "href"), media_type: attr(t, "media-type"), media_overlay: attr(t, "media-overlay") };
        });
        opf.replace(/<meta[^>]*property="rendition:(\w+)"[^>]*>([^<]*)</g, function (m, name, value) { rendition[name] = value.trim(); });

        this.rootUrl = opfUrl.substring(0, opfUrl.lastIndexOf("/") + 1);
        this.rootUrlMO = this.rootUrl;
        this.rendition_layout = rendition.layout || "reflowable";
        this.rendition_flow = rendition.flow || "auto";
        this.rendition_spread = rendition.spread || "auto";
        this.rendition_orientation = rendition.orientation || "auto";
        this.rendition_viewport = rendition.viewport;
        this.media_overlay = { smil_models: [] };
        this.metadata = { title: ((/<dc:title[^>]*>([^<]*)</.exec(opf) || [])[1] || "").trim() };
        this.spine = { package: this, direction: attr(spineTag, "page-progression-direction") || "ltr" };
        this.spine.items = tags(opf, "itemref").map(function (t, i) { return new SpineItem(self.spine, i, t, manifest[attr(t, "idref")]); });
        this.isFixedLayout = function () { return self.rendition_layout === "pre-paginated"; };
        this.isReflowable = function () { return !self.isFixedLayout(); };
    }

    function Highlights(reader) {
        var self = this, store = {};
        Emitter(this);

        function info(h) {
            return h && { id: h.id, type: h.type, idref: h.idref, CFI: h.cfi, rectangleArray: [], selectedText: h.text };
        }

        this.addHighlight = function (spineIdRef, cfi, id, type, styles) {
            store[id] = { id: id, idref: spineIdRef, cfi: cfi, type: type, styles: styles };
            return info(store[id]);
        };
        this.addPlaceholder = function (spineIdRef, cfi, id, type, styles) {
            self.addHighlight(spineIdRef, cfi, id, type, styles);
            return { idref: spineIdRef, contentCFI: cfi };
        };
        this.addHighlightsForText = function (texts, spineIdRef, type, styles) {
            var found = [];
            reader.paragraphs(spineIdRef).forEach(function (text, n) {
                texts.forEach(function (t) {
                    for (var at = text.indexOf(t); t && at !== -1; at = text.indexOf(t, at + t.length)) {
                        var cfi = "/4/" + (2 * n + 2) + ",/1:" + at + ",/1:" + (at + t.length);
                        store[spineIdRef + cfi] = { id: spineIdRef + cfi, idref: spineIdRef, cfi: cfi, type: type, styles: styles, text: t };
                        found.push({ idref: spineIdRef, contentCFI: cfi });
                    }
                });
            });
            return found;
        };
        this.addSelectionHighlight = function (id, type, styles, clearSelection) { return undefined; };
        this.getCurrentSelectionCfi = function () { return undefined; };
        this.clearSelection = function () { };
        this.editAnnotation = function (id, changeStartPosition) { };
        this.getHighlight = function (id) { return info(store[id]); };
        this.getHighlightByPosition = function (x, y) { return undefined; };
        this.updateAnnotation = function (id, type, styles) {
            if (store[id]) { store[id].type = type; store[id].styles = styles; }
        };
        this.replaceAnnotation = function (id, cfi, type, styles) {
            if (store[id]) { store[id].cfi = cfi; self.updateAnnotation(id, type, styles); }
        };
        this.redrawAnnotations = function () { };
        this.removeHighlight = function (id) { delete store[id]; };
        this.removeHighlightsByType = function (type) {
            Object.keys(store).forEach(function (id) { if (store[id].type === type) delete store[id]; });
        };
    }

    function ReaderView(options) {
        var self = this, pkg = null, doc = null, page = 0, restriction = null, bookStyles = [];
        var settings = { fontSize: 100, syntheticSpread: "auto", columnGap: 20, scroll: "auto", pageTransition: -1, isSelectionEnabled: true };
        Emitter(this);
        this.plugins = { highlights: new Highlights(this) };

        function cfiOf(n, offset) { return "/4/" + (2 * n + 2) + "/1:" + (offset || 0); }
        function item(idref) { return pkg.spine.items.filter(function (i) { return i.idref === idref; })[0]; }

        // Shows page n (-1: the last) of a spine item, unless a rendering restriction ends before it.
        function show(spineItem, n) {
            if (restriction && (spineItem.index > restriction.item.index || spineItem === restriction.item && n > restriction.page))
                return false;
            if (!doc || doc.item !== spineItem) {
                self.emit(Events.CONTENT_DOCUMENT_LOAD_START, undefined, spineItem);
                doc = { item: spineItem, pages: self.paragraphs(spineItem.idref) };
                self.emit(Events.CONTENT_DOCUMENT_LOADED, undefined, spineItem);
            }
            page = n < 0 ? doc.pages.length - 1 : Math.min(n, doc.pages.length - 1);
            self.emit(Events.PAGINATION_CHANGED, { spineItem: spineItem, initiator: self });
            return true;
        }

        function next() {
            var items = pkg.spine.items;
            return page < doc.pages.length - 1 ? show(doc.item, page + 1)
                : doc.item.index < items.length - 1 && show(items[doc.item.index + 1], 0);
        }

        function previous() {
            return page > 0 ? show(doc.item, page - 1)
                : doc.item.index > 0 && show(pkg.spine.items[doc.item.index - 1], -1);
        }

        function html(idref) { return load(pkg.rootUrl + item(idref).href); }
        function paragraphHtml(idref) { return html(idref).match(/<p\b[^>]*>[\s\S]*?<\/p>/g) || [""]; }
        function text(markup) { return markup.replace(/<[^>]+>/g, ""); }

        this.paragraphs = function (idref) { return paragraphHtml(idref).map(text); };

        this.openBook = function (packageData, openPageRequest) {
            pkg = packageData;
            doc = null;
            var request = openPageRequest || {};
            setTimeout(function () {
                show(item(request.idref) || pkg.spine.items[0], request.elementCfi ? pageOf(request.elementCfi) : request.spineItemPageIndex || 0);
            }, 0);
        };
        this.reset = function () { pkg = null; doc = null; restriction = null; };

        function pageOf(cfi) { var m = /^\/4\/(\d+)/.exec(cfi || ""); return m ? m[1] / 2 - 1 : 0; }

        // The first and last [paragraph, offset] of a point (/4/N/1:a) or range (/4/N,/1:a,/1:b) CFI.
        function bounds(cfi) {
            var m = /^\/4\/(\d+)(?:\/1:(\d+)|,\/1:(\d+),\/1:(\d+))/.exec(cfi), n = m[1] / 2 - 1;
            return m[2] !== undefined ? [[n, +m[2]], [n, +m[2]]] : [[n, +m[3]], [n, +m[4]]];
        }
        function before(a, b) { return a[0] < b[0] || a[0] === b[0] && a[1] <= b[1]; }

        this.openPageNext = function () { return next(); };
        this.openPagePrev = function () { return previous(); };
        this.openPageRight = function () { return pkg.spine.direction === "rtl" ? previous() : next(); };
        this.openPageLeft = function () { return pkg.spine.direction === "rtl" ? next() : previous(); };
        this.openSpineItemElementCfi = function (idref, elementCfi) { if (item(idref)) show(item(idref), pageOf(elementCfi)); };
        this.bookmarkCurrentPage = function () {
            return doc ? JSON.stringify({ idref: doc.item.idref, contentCFI: cfiOf(page) }) : undefined;
        };
        this.getLoadedSpineItems = function () { return doc ? [doc.item] : []; };
        this.spine = function () { return pkg && pkg.spine; };
        this.package = function () { return pkg; };
        this.updateSettings = function (values) {
            Object.keys(values).forEach(function (k) { settings[k] = values[k]; });
            self.emit(Events.SETTINGS_APPLIED);
        };
        this.viewerSettings = function () { return settings; };
        this.setBookStyles = function (styles) { bookStyles = styles; };
        this.readiumContainerStyleAttributes = function () { return {}; };
        this.isCurrentViewFixedLayout = function () { return !!doc && doc.item.isFixedLayout(); };
        this.getFirstVisibleCfi = function () { return doc && { idref: doc.item.idref, contentCFI: cfiOf(page) }; };
        this.getLastVisibleCfi = function () { return doc && { idref: doc.item.idref, contentCFI: cfiOf(page, doc.pages[page].length) }; };
        this.getVisibleCfiFromPoint = function (x, y, precisePoint, spineIdRef) { return undefined; };
        this.getRangeCfiFromPoints = function (startX, startY, endX, endY, spineIdRef) { return undefined; };
        this.getImageDataFromPoint = function (x, y, spineIdRef) { return undefined; };
        // Without endCfi, startCfi is a range. A link is in the range when the two overlap or touch.
        this.getLinksFromRangeCfi = function (startCfi, endCfi) {
            var from = bounds(startCfi.contentCFI)[0], to = bounds((endCfi || startCfi).contentCFI)[1], links = [];
            paragraphHtml(startCfi.idref).forEach(function (p, n) {
                p.replace(/<a\b[^>]*\shref="([^"]*)"[^>]*>([\s\S]*?)<\/a>/g, function (m, href, inner, at) {
                    var start = text(p.substring(0, at)).length, end = start + text(inner).length;
                    if (before(from, [n, end]) && before([n, start], to))
                        links.push({
                            location: { idref: startCfi.idref, contentCFI: cfiOf(n, start) },
                            type: /^[a-z][\w+.-]*:/i.test(href) ? "external" : "internal", target: href, text: text(inner)
                        });
                });
            });
            return links;
        };
        this.getElementById = function (idref, id) {
            var markup = html(idref), at = markup.search(new RegExp("\\sid=\"" + id + "\""));
            return at === -1 ? undefined : { idref: idref, paragraph: (markup.substring(0, at).match(/<\/p>/g) || []).length };
        };
        this.getCfiForElement = function (element) { return { idref: element.idref, contentCFI: cfiOf(element.paragraph) }; };
        this.playMediaOverlay = this.toggleMediaOverlay = this.nextMediaOverlay = this.previousMediaOverlay = this.pauseMediaOverlay = function () { };
        this.isPlayingMediaOverlay = function () { return false; };
        this.isMediaOverlayAvailable = function () { return false; };
        this.setRenderingRestriction = function (idref, contentCFI) { restriction = { item: item(idref), page: pageOf(contentCFI) }; };
        this.clearRenderingRestriction = function () { restriction = null; };
    }

    global.ReadiumSDK = { Events: Events, reader: null };

    global.Readium = function (readiumOptions, readerOptions) {
        var self = this;
        this.reader = new ReaderView(readerOptions);

        this.openPackageDocument = function (ebookURL, callback, openPageRequest) {
            var root = ebookURL.replace(/\/?$/, "/");
            var opfUrl = root + attr(tags(load(root + "META-INF/container.xml"), "rootfile")[0], "full-path");
            var pkg = new Package(opfUrl, load(opfUrl));
            self.reader.openBook(pkg, openPageRequest);
            callback({
                getPageProgressionDirection: function () { return pkg.spine.direction; },
                getMetadata: function () { return pkg.metadata; }
            }, { metadata: pkg.metadata });
        };

        this.closePackageDocument = function () { self.reader.reset(); };
    };
})(this);
