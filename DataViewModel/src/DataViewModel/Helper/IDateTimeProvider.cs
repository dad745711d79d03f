/*
 * Exposes the current UTC time behind an interface that callers are given.
 */
using System;

namespace DataViewModel.Helper
{
	public interface IDateTimeProvider
	{
		DateTime UtcNow { get; }
	}
}
