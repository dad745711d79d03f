/*
 * Holds one user-info entry of a sync pull: the constructor reads userId and stores the result of
 * SyncUtils.GetPayload on the payload's string form, both exposed read-only.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
	public class SyncPubSubUserInfoDto
    {
		object _syncUserInfoDto;
		int _userId;

		public SyncPubSubUserInfoDto(dynamic payload)
        {
			// The dynamic value is converted to int at runtime, so a value that cannot convert
			// throws here.
			_userId = payload.userId;
			_syncUserInfoDto = SyncUtils.GetPayload(payload.ToString());
        }

		public object SyncUserInfoDto
        {
            get {
				return _syncUserInfoDto;
            }
        }

		public int UserId
		{
			get
			{
				return _userId;
			}
		}

        public override string ToString()
        {
            return "SyncPubSubUserInfoDto [SyncUserInfoDto=" + SyncUserInfoDto +
                ", _userId=" + UserId + "]";
        }
    }
}
