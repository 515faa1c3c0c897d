// Stand-in for the MAssist logging plug-in's settings, read with XmlSerializer from the "Setting" TextAsset.
using System.Collections.Generic;

namespace MAssist
{
	public class MLogSettingData
	{
		public List<LoggerSetting> loggerList;

		public class LoggerSetting
		{
			public bool isActive;
		}
	}
}
