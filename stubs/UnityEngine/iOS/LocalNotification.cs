// Stand-in for the engine's UnityEngine.iOS.LocalNotification: a notification to show at a set time, kept as set.
using System;
using System.Collections;

namespace UnityEngine.iOS
{
	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertAction;
		public string alertBody;
		public IDictionary userInfo;
	}
}
