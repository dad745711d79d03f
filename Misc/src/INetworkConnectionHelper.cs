/*
 * Exposes current internet availability and an event carrying the new state.
 */
using System;

namespace Misc
{
    public interface INetworkConnectionHelper
    {
        bool InternetConnectionIsOn { get; }
        event Action<bool> InternetConnectionStatusChanged;
    }
}
