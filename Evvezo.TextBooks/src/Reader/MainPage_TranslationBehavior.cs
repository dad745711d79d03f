/*
 * Two plain settable property holders: a float deceleration value and a linear velocity point.
 */
using System.Windows;
using System.Windows.Media.Animation;
using DataViewModel;

namespace Evvezo.TextBooks.Reader
{
	public class TranslationBehavior
	{
		public float DesiredDeceleration { get; set; }
	}

	public class Velocities
	{
		public Point Linear { get; set; }
	}
}
