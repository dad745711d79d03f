/*
 * Hands out one sync pull handler per UGC type, building it on first request and caching it in
 * this factory instance for later calls.
 */
using System.Collections.Generic;
using static Misc.Enumerations;

namespace Evvezo.ContentDelivery.Sync.Pull.Handlers
{
	class SyncPullHandlerFactory
	{
		private readonly Dictionary<UgcType, SyncPullHandler> _syncPullHandlers;

		public SyncPullHandlerFactory()
		{
			_syncPullHandlers = new Dictionary<UgcType, SyncPullHandler>();
		}

		public SyncPullHandler GetHandlerFor(UgcType ugcType)
		{
			if (_syncPullHandlers.ContainsKey(ugcType))
			{
				return _syncPullHandlers[ugcType];
			}

			SyncPullHandler handler = CreateHandlerFor(ugcType);
			// Add runs only after the lookup missed, so each type is built and cached at most once
			// per factory.
			_syncPullHandlers.Add(ugcType, handler);

			return handler;
		}

		private SyncPullHandler CreateHandlerFor(UgcType ugcType)
		{
			switch (ugcType)
			{
				case UgcType.All: return new DefaultSyncPullHandler();
				case UgcType.SimpleBookmark: return new BookmarkSyncPullHandler();
				case UgcType.TextHighlight: return new HighlightSyncPullHandler();
				case UgcType.StickyNote: return new StickySyncPullHandler();
				case UgcType.SmartLink: return new SmartLinksSyncPullHandler();
			}

			// Any unlisted type falls back to the default handler, which is then cached under that
			// type.
			return new DefaultSyncPullHandler();
		}
	}
}
