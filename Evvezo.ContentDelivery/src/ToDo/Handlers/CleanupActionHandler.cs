/*
 * Handles BOOK_CLEANUP actions by passing the payload's product id and deleteCache flag to a
 * BookCleanupProcessor. On success it raises a BookDeleted notification.
 */
using System.Threading.Tasks;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
	class CleanupActionHandler : ActionHandler
	{
		BookCleanupProcessor _cleanupProcessor = new BookCleanupProcessor();
		
		public CleanupActionHandler()
		{
			AcceptedServices.Add(DeviceAction.ServiceTypeEnum.BOOK_CLEANUP);
		}

		protected async override Task<DeviceActionHandlingResult> HandleInternal(DeviceAction action)
		{
			dynamic payload = action.Payload;

			bool success = false;

			string productId = payload.productId ?? string.Empty;
			string bookType = payload.type ?? string.Empty;
			bool deleteCache;

			// If deleteCache is missing, "False" is parsed instead. A string that fails to parse
			// also leaves deleteCache false.
			bool.TryParse((string)payload.deleteCache ?? bool.FalseString, out deleteCache);

			if(!string.IsNullOrEmpty(productId) && !string.IsNullOrEmpty(bookType))
				success = await _cleanupProcessor.CleanupBook(productId, deleteCache);

			// This branch is reached both by an invalid payload and by a cleanup that returned
			// false.
			if (!success)
				LoggerFactory.Logger.LogDebug("Payload has blank productId or wrong type! Skipping action: " + action);
			else
				ToDoManager.OnBookUpdatedEvent(new BookNotificationArgs(productId, NotificationType.BookDeleted));
			return success ? DeviceActionHandlingResult.Succeeded : DeviceActionHandlingResult.Failed;
		}
	}
}
