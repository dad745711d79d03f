/*
 * Declares the callback shapes a page uses, and a Page that turns plain method calls into events.
 * Each public ...Delegate method raises the matching event with this page as sender, so a caller
 * holding the Page can notify subscribers of repaints and of highlight fetch, save and delete.
 * Each raise_ helper copies the event field to a local before the null check, so a subscriber
 * removed between the check and the call cannot cause a null invocation. With no subscribers
 * attached, a call does nothing.
 */
using System;
using NativeEngine;

namespace NativeReader
{
    //delegates
    public delegate void RepaintHandler(Page sender, Rect rect);
    public delegate void GetHighlightsHandler(Page sender);
    public delegate void SaveHighlightHandler(Page sender, Highlight highlight);
    public delegate void DeleteHighlightHandler(Page sender, Highlight highlight);

    public sealed partial class Page : IDisposable
    {
        private int m_pageNumber;
        public int PageNumber
        {
            get { return this.m_pageNumber; }
            set { this.m_pageNumber = value; }
        }

        unsafe private Kakai.MuPage* m_muPage;
        private Book m_book;
        public event RepaintHandler repaintHandler;
        public event GetHighlightsHandler getHighlightsHandler;
        public event SaveHighlightHandler saveHighlightHandler;
        public event DeleteHighlightHandler deleteHighlightHandler;
        unsafe private PageSurface* m_pageSurface;

        private void raise_repaintHandler(Page sender, Rect rect)
        {
            RepaintHandler handler = this.repaintHandler;
            if (handler != null)
                handler(sender, rect);
        }
        private void raise_getHighlightsHandler(Page sender)
        {
            GetHighlightsHandler handler = this.getHighlightsHandler;
            if (handler != null)
                handler(sender);
        }
        private void raise_saveHighlightHandler(Page sender, Highlight highlight)
        {
            SaveHighlightHandler handler = this.saveHighlightHandler;
            if (handler != null)
                handler(sender, highlight);
        }
        private void raise_deleteHighlightHandler(Page sender, Highlight highlight)
        {
            DeleteHighlightHandler handler = this.deleteHighlightHandler;
            if (handler != null)
                handler(sender, highlight);
        }

        /// <summary>
        /// These are the entry points for callers outside the class, which cannot raise the events
        /// directly. Each event fires synchronously on the caller's thread, so a slow subscriber
        /// holds up the caller.
        /// </summary>
        public void repaintHandlerDelegate(Rect rect)
        {
            raise_repaintHandler(this, rect);
        }
        public void getHighlightsHandlerDelegate()
        {
            raise_getHighlightsHandler(this);
        }
        public void saveHighlightHandlerDelegate(Highlight highlight)
        {
            raise_saveHighlightHandler(this, highlight);
        }
        public void deleteHighlightHandlerDelegate(Highlight highlight)
        {
            raise_deleteHighlightHandler(this, highlight);
        }

        #region IDisposable Members

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion------------------------------------------------------
    }
}
