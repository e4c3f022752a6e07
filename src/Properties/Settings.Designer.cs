namespace Canal.Properties
{
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("9, 9")]
		public global::System.Drawing.Point GridDimension
		{
			get
			{
				return ((global::System.Drawing.Point)(this["GridDimension"]));
			}
			set
			{
				this["GridDimension"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("HotTrack")]
		public global::System.Drawing.Color BackColor
		{
			get
			{
				return ((global::System.Drawing.Color)(this["BackColor"]));
			}
			set
			{
				this["BackColor"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("160, 160, 160")]
		public global::System.Drawing.Color LineColor
		{
			get
			{
				return ((global::System.Drawing.Color)(this["LineColor"]));
			}
			set
			{
				this["LineColor"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("GradientActiveCaption")]
		public global::System.Drawing.Color HighlightColor
		{
			get
			{
				return ((global::System.Drawing.Color)(this["HighlightColor"]));
			}
			set
			{
				this["HighlightColor"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool SaveParameter
		{
			get
			{
				return ((bool)(this["SaveParameter"]));
			}
			set
			{
				this["SaveParameter"] = value;
			}
		}
	}
}
