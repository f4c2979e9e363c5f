/*
 * Keeps the UI text table and the URL table for the current language, and rebuilds them when the
 * language changes. switchToLanguage writes the entries its case sets into the shared strings and
 * urls arrays, records the language, and then reapplies every registered override for that
 * language. Only the English/default case fills all URLs and the full set of texts. For that
 * reason the constructor, recomputeUrls and the PlatformString setter load English first and then
 * the wanted language, whose case overwrites only a subset and leaves English values in every
 * other slot. instance() creates one shared object lazily.
 */
using System;
using System.Threading;
using System.Collections;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.eulas;

namespace com.evrerio.me.client_modules.shared
{
	public class StringProvider:IStringProvider {
		
		
		/// <summary>
		/// Created by the first instance() call and returned by every later one; the constructor is
		/// private, so instance() is the only way to get an object.
		/// </summary>
		private static StringProvider theInstance;
		/// <summary>
		/// 0x99 is 153 slots, keys 0 to 152. A slot that no loaded case has assigned stays null, so
		/// getString can return null for a key inside the range.
		/// </summary>
		private System.String[] strings = (new System.String[0x99]);
		/// <summary>
		/// A trailing slash is added when missing, so "abc" becomes "abc/" and an empty string
		/// becomes "/"; a null value throws NullReferenceException at EndsWith. The English load
		/// then rebuilds the help URLs with the new segment, and the second call restores the
		/// language that was active.
		/// </summary>
		protected internal virtual System.String PlatformString {
			set {
				platformString = value;
				if (!platformString.EndsWith("/")) {
					platformString += "/";
				}
				// Saved first because the English load overwrites currentLanguage.
				short oldLanguage = currentLanguage;
				switchToLanguage(IStringProvider_Fields.LANGUAGE_KEY_ENGLISH);
				switchToLanguage(oldLanguage);
			}
			
		}
		/// <summary>
		/// Path segment placed between the help path and the page name in the help URLs. It is
		/// empty until PlatformString is set, so the URLs built in the constructor carry no
		/// platform segment.
		/// </summary>
		private System.String platformString = "";
		/// <summary>
		/// 0x24 is 36 slots, keys 0 to 35. Only the English/default case fills them, apart from the
		/// two error page names the German case replaces.
		/// </summary>
		private System.String[] urls = (new System.String[0x24]);
		/// <summary>
		/// StringOverride records in the order they were added. The wrapper is synchronized, and
		/// the loops over it also lock SyncRoot, so a concurrent add cannot change Count while an
		/// iteration is running.
		/// </summary>
		private System.Collections.ArrayList overrides;
		/// <summary>
		/// Language key passed to the last switchToLanguage call. It can be a key that no case
		/// names, in which case the table holds the English text.
		/// </summary>
		private short currentLanguage;

        /// <summary>
        /// Loading English first gives every slot and URL a value, and DefaultOptions.LANGUAGE then
        /// overwrites only the part its case sets. When the default is English as well, the second
        /// call just repeats the first.
        /// </summary>
        private StringProvider()
		{
            overrides = ArrayList.Synchronized(new ArrayList(10));
			switchToLanguage(IStringProvider_Fields.LANGUAGE_KEY_ENGLISH);
			switchToLanguage(DefaultOptions.LANGUAGE);
		}
		
		/// <summary>
		/// The first call runs the constructor, which loads English and then
		/// DefaultOptions.LANGUAGE; later calls return the same object without reloading.
		/// </summary>
		public static IStringProvider instance()
		{
			if (theInstance == null)
			{
				theInstance = new StringProvider();
			}
			return theInstance;
		}
		
		/// <summary>
		/// A key outside 0 to 152 returns the empty string rather than throwing. A key inside the
		/// range whose slot was never set returns null.
		/// </summary>
		public virtual System.String getString(short stringKey)
		{
			if (stringKey < 0 || stringKey >= strings.Length)
			{
				return "";
			}
			return strings[stringKey];
		}
		
		
		/// <summary>
		/// Unlike getString, a key out of range gives null here. The key is an sbyte, so negative
		/// values can reach this check.
		/// </summary>
		public virtual System.String getURL(sbyte urlKey)
		{
			if (urlKey < 0 || urlKey >= urls.Length)
			{
				return null;
			}
			return urls[urlKey];
		}

		/// <summary>
		/// The TraX lookup host (url key 15). It has no scheme, so it can serve as
		/// Constants.LookupHost directly.
		/// </summary>
		public virtual System.String getLookupURL()
		{
			return getURL(IStringProvider_Fields.URL_LOOKUP);
		}


		/// <summary>
		/// Repeats the English-then-current sequence, so every URL is rebuilt from DefaultOptions
		/// and platformString as they stand at call time. The current language's texts and
		/// overrides are then put back.
		/// </summary>
		public virtual void  recomputeUrls()
		{
			short oldLanguage = currentLanguage;
			switchToLanguage(IStringProvider_Fields.LANGUAGE_KEY_ENGLISH);
			switchToLanguage(oldLanguage);
		}
		
		/// <summary>
		/// Each case assigns only its own keys and clears nothing, so a direct call keeps whatever
		/// the previous load left in the slots it skips. Switching from Chinese straight to German,
		/// for example, keeps Chinese text wherever German sets nothing. Overrides are applied
		/// after the case, so they take precedence over built-in text.
		/// </summary>
		public virtual void switchToLanguage(short nuLanguage)
		{
            int count;
			StringOverride o;
			int i;
			switch (nuLanguage)
			{
				
				// Several keys are assigned twice in this case, and the later value is the one
				// kept. No URLs are set here, so the URL table stays as the preceding load left
				// it.
				case IStringProvider_Fields.LANGUAGE_KEY_CHINESE_TRADITIONAL: 
					strings[ILocalization_Fields.DISTANCE_OLD] = "距离:";
					strings[ILocalization_Fields.TIME_OLD] = "时间:";
					strings[ILocalization_Fields.MENU_OPTION_REGISTER] = "启用!";
					strings[ILocalization_Fields.MENU_OPTION_HELP] = "帮助";
					strings[ILocalization_Fields.MENU_OPTION_ABOUT] = "关于";
					strings[ILocalization_Fields.MENU_OPTION_CLOSE] = "关闭";
					strings[ILocalization_Fields.MENU_OPTION_SETTINGS] = "设置";
					strings[ILocalization_Fields.MENU_OPTION_CHANNELS] = "管理服务";
					strings[ILocalization_Fields.MENU_BLOCK] = "关闭聊天";
					strings[ILocalization_Fields.MENU_UNBLOCK] = "启用聊天";
					strings[ILocalization_Fields.ROAMING_WARNING] = "您目前在漫游中!\n     运营商对数据连接传输会有附加费用. \n\n 继续使用?";
					strings[ILocalization_Fields.ROAMING_NAME] = "漫游提醒";
					strings[ILocalization_Fields.UPDATE_AVAILABLE] = "现在有程序新版本.建议马上更新.\n\n    \t现在更新?";
					strings[ILocalization_Fields.UPDATE_TITLE] = "有新版本!";
					strings[ILocalization_Fields.RUNNING_INDICATOR] = "程序运行中!";
					strings[ILocalization_Fields.CALL_INDICATOR] = "有来电!";
					strings[ILocalization_Fields.CONNECTED_TICKER] = "网络可用";
					strings[ILocalization_Fields.NOT_CONNECTED_TICKER] = "失去网络";
					strings[ILocalization_Fields.CONNECTED_INDICATOR] = "程序运行并网络成功连接";
					strings[ILocalization_Fields.NOT_CONNECTED_INDICATOR] = "网络没有连接";
					strings[20] = "";
					strings[ILocalization_Fields.NO_EVENTS_FOUND] = "目前没有新提醒";
					strings[ILocalization_Fields.NO_EVENTS_HISTORY] = "- 没有旧消息 -";
					strings[ILocalization_Fields.CHAT_ADDITION_SENDING] = " (...发送中...)";
					strings[ILocalization_Fields.CHAT_ADDITION_ERROR] = " (发送失败!)";
					strings[ILocalization_Fields.CHAT_SELF_IDENTIFIER] = " <你> ";
					strings[ILocalization_Fields.MENU_OPTION_CHAT] = "进入聊天室";
					strings[ILocalization_Fields.MENU_OPTION_WEBLINK] = "详细信息";
					strings[ILocalization_Fields.MENU_OPTION_CALL] = "拨打电话";
					strings[ILocalization_Fields.MENU_OPTION_SMS] = "发送短信";
					strings[ILocalization_Fields.MENU_OPTION_MAP] = "地图模式";
					strings[ILocalization_Fields.MENU_OPTION_EMAIL] = "发送邮件";
					strings[ILocalization_Fields.MENU_ACTION] = "执行命令:";
					strings[ILocalization_Fields.RESPONSE_ACCEPT] = "确认";
					strings[ILocalization_Fields.RESPONSE_DECLINE] = "拒绝";
					strings[ILocalization_Fields.RESPONSE_HEADER] = "发送";
					strings[ILocalization_Fields.MENU_EXPLANATION_REGISTER] = "现在启用 »";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID] = "目前所有其它定位方法被屏蔽,启用网络CELL ID 定位?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_NO] = "否";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_YES] = "是";
					strings[ILocalization_Fields.DISTANCE_METERS] = " 米";
					strings[ILocalization_Fields.DISTANCE_KILOMETERS] = " 公里";
					strings[ILocalization_Fields.NOW] = "现在";
					strings[ILocalization_Fields.MIN_MINUTES_AGO] = " 分钟前";
					strings[ILocalization_Fields.MIN_HOURS_AGO] = " 小时前";
					strings[ILocalization_Fields.YESTERDAY] = "昨天";
					strings[ILocalization_Fields.MIN_DAYS_AGO] = " 天前";
                    strings[ILocalization.TITLE_BUTTONS] = "Menu";
                    strings[ILocalization.ACTION_TITLE] = "Actions";
				
					strings[ILocalization_Fields.MENU_OPTION_REGISTER] = "註冊";
					strings[ILocalization_Fields.MENU_OPTION_HELP] = "幫助";
					strings[ILocalization_Fields.MENU_OPTION_ABOUT] = "關於";
					strings[ILocalization_Fields.MENU_OPTION_CLOSE] = "關閉";
					strings[ILocalization_Fields.MENU_OPTION_SETTINGS] = "設定";
					strings[ILocalization_Fields.MENU_OPTION_CHANNELS] = "移動頻道";
					strings[ILocalization_Fields.MENU_BLOCK] = "Block chat";
					strings[ILocalization_Fields.MENU_UNBLOCK] = "Unblock chat";
					strings[ILocalization_Fields.PAGE_BACK] = "上一步";
					strings[ILocalization_Fields.PAGE_ZOOM_IN] = "放大";
					strings[ILocalization_Fields.PAGE_ZOOM_OUT] = "縮小";
					strings[ILocalization_Fields.PAGE_ADD_CHANNELS] = "增加";
					strings[ILocalization_Fields.PAGE_EDIT] = "編輯";
					strings[ILocalization_Fields.PAGE_REMOVE_CHANNEL] = "移除";
					strings[ILocalization_Fields.PAGE_PIN_BOOKMARK] = "鎖定";
					strings[ILocalization_Fields.PAGE_UNPIN_BOOKMARK] = "解除鎖定";
					strings[ILocalization_Fields.MENU_OPTION_CONFIGURE] = "配置";
					strings[ILocalization_Fields.ROAMING_WARNING] = "您的手機目前在漫遊模式\n 根據您的話費計畫，使用 " + DefaultOptions.BRAND_NAME + " 可能會比家居網絡費昂貴\n 請問您是否仍要連接?";
					strings[ILocalization_Fields.ROAMING_NAME] = "漫遊警告";
					strings[ILocalization_Fields.UPDATE_AVAILABLE] = DefaultOptions.BRAND_NAME + " 已有更新，強烈建議您安裝最新版本";
					strings[ILocalization_Fields.UPDATE_TITLE] = "已有更新";
					strings[ILocalization_Fields.CONFIGURING_MESSAGE] = "謝謝，我們現正為你配置 " + DefaultOptions.BRAND_NAME;
					strings[ILocalization_Fields.CALL_INDICATOR] = "來電";
					strings[ILocalization_Fields.CLOSING_MESSAGE] = DefaultOptions.BRAND_NAME + " 正在關閉";
					strings[ILocalization_Fields.NO_EVENTS_FOUND] = "目前沒有活動";
					strings[ILocalization_Fields.NO_EVENTS_FOUND_SUGGESTION] = "擴大範圍，以獲得更多結果";
					strings[ILocalization_Fields.NO_EVENTS_HISTORY] = "下面開始鍵入";
					strings[ILocalization_Fields.CHAT_ADDITION_SENDING] = " (發送中)";
					strings[ILocalization_Fields.CHAT_ADDITION_ERROR] = " (發送失敗)";
					strings[ILocalization_Fields.CHAT_TARGET_NOT_OBSERVERING] = " (未發送，目標沒有連線)";
					strings[ILocalization_Fields.CHAT_SENDER_NOT_OBSERVERING] = " (未發送，您還沒有連線)";
					strings[ILocalization_Fields.CHAT_SELF_IDENTIFIER] = "我";
					strings[ILocalization_Fields.MENU_OPTION_CHAT] = "進入聊天室";
					strings[ILocalization_Fields.MENU_OPTION_WEBLINK] = "進入網站";
					strings[ILocalization_Fields.MENU_OPTION_CALL] = "打電話";
					strings[ILocalization_Fields.MENU_OPTION_SMS] = "發短信";
					strings[ILocalization_Fields.MENU_OPTION_MAP] = "在地圖上顯示";
					strings[ILocalization_Fields.MENU_OPTION_EMAIL] = "發給朋友";
					strings[ILocalization_Fields.MENU_ACTION] = "選擇動作";
					strings[ILocalization_Fields.RESPONSE_ACCEPT] = "確認";
					strings[ILocalization_Fields.RESPONSE_DECLINE] = "拒絕";
					strings[ILocalization_Fields.RESPONSE_HEADER] = "發送";
					strings[ILocalization_Fields.MENU_EXPLANATION_REGISTER] = "現在註冊";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID] = "目前所有定位方法都停用！你是否想啟動CellID定位?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_NO] = "否";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_YES] = "是";
					strings[ILocalization_Fields.NETWORK_TIMEOUT_CANCEL] = "取消";
					strings[ILocalization_Fields.EULA_CONFIRM_OK] = "可以";
					strings[ILocalization_Fields.DISTANCE_METERS] = " 米";
					strings[ILocalization_Fields.DISTANCE_KILOMETERS] = " 公里";
					strings[ILocalization_Fields.DISTANCE_FEET] = " 英尺";
					strings[ILocalization_Fields.DISTANCE_YARDS] = " 碼";
					strings[ILocalization_Fields.DISTANCE_MILES] = " 英里";
					strings[ILocalization_Fields.MIN_MINUTES_AGO] = " 數分鐘前";
					strings[ILocalization_Fields.MIN_HOURS_AGO] = " 數小時前";
					strings[ILocalization_Fields.YESTERDAY] = "昨天";
					strings[ILocalization_Fields.MIN_DAYS_AGO] = " 數天前";
					strings[ILocalization_Fields.PAGE_WITHIN] = "不超過 ";
					strings[ILocalization_Fields.PAGE_OUTDATED] = "過時";
					strings[ILocalization_Fields.SEARCH_COLLECTING_INFORMATION] = "正在收集資料...";
					strings[ILocalization_Fields.SEARCH_NO_SERVER_RESPONSE] = "對不起，目前連接有問題。請稍後再試!";
					strings[ILocalization_Fields.SEARCH_WITHIN] = "內部 ";
					strings[ILocalization_Fields.SEARCH_FURTHER] = "更進一步 ";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION] = "正在尋找您的位置...";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION_FIN] = "找到您的位置。正在連接...";
					strings[ILocalization_Fields.QUICKTIP_ESTABLISHING_CONNECTION] = "已連接到" + DefaultOptions.BRAND_NAME + " 。正在取得您的頻道...";
					strings[ILocalization_Fields.QUICKTIP_FETCHING_CHANNELS] = "擷取內容...";
					strings[ILocalization_Fields.HEADER_QUICKTIP] = "快速提示";
					strings[ILocalization_Fields.QUICKTIP_BOOMARK_DONE] = "您已將結果放入書簽，此結果不會再被自動刪除。要還原，請再按個人識別碼。";
					strings[ILocalization_Fields.RUNNING_SOUND] = "響鈴";
					strings[ILocalization_Fields.RUNNING_SOUND_VIBRATE] = "震動";
					strings[ILocalization_Fields.RUNNING_SOUND_SILENT] = "無聲";
					strings[ILocalization_Fields.RUNNING_SOUND_OFF] = "關閉";
					strings[ILocalization_Fields.STATE_OFFLINE] = "離線";
					strings[ILocalization_Fields.STATE_ONLINE] = "在線";
					strings[ILocalization_Fields.EULA_TITLE] = "使用者授權同意書";
					strings[ILocalization_Fields.EULA_CONFIRM] = "接受";
					strings[ILocalization_Fields.EULA_DENIED] = "拒絕";
					strings[ILocalization_Fields.SETTINGS_USE_GPS_IN_FOREGROUND] = "在前台使用全球定位系統";
					// The EULA body here is the same EnglishEULA text that the English case uses.
					strings[ILocalization_Fields.EULA] = EnglishEULA.eula;
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS] = "全球定位系統目前已停用！你想現在啟用嗎？";
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS_TITLE] = "啟用全球定位系統？";
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS_DISCLAIMER] = "注意：只有在" + DefaultOptions.BRAND_NAME + "在前台運行時，才使用全球定位系統";
					strings[ILocalization_Fields.SETTINGS_DISABLE_GPS_DISCLAIMER] = DefaultOptions.BRAND_NAME + " 不會使用全球定位系統";
					strings[ILocalization_Fields.SETTINGS_ONCE_GPS_DISCLAIMER] = DefaultOptions.BRAND_NAME + " 當全球定位系統被放在前面，才啟用系統";
					strings[ILocalization_Fields.SETTINGS_LOW_GPS_DISCLAIMER] = "每分鐘啟動全球定位系統一次";
					strings[ILocalization_Fields.SETTINGS_ALWAYS_GPS_DISCLAIMER] = "全球定位每５分鐘更新 -（耗高電量）";
					strings[ILocalization_Fields.MAP_PLEASE_WAIT] = "請稍等";
					strings[ILocalization_Fields.MAP_LOADING_MAP] = "載入地圖...";
					strings[ILocalization_Fields.MENU_OPTION_MORE_CHANNELS] = "增加頻道";
					strings[ILocalization_Fields.MENU_OPTION_CHANEL_SETTINGS] = "更改設定";
					strings[ILocalization_Fields.ERROR_MESSAGE_TITLE] = "錯誤";
					strings[ILocalization_Fields.MAP_FIRST_LAUNCH_COMMENT] = "首次打開地圖可能需要30秒，以後的地圖顯示只需幾秒鐘";
					strings[ILocalization_Fields.STORE_CHANNELS] = "頻道貯存";
					strings[ILocalization_Fields.PAGE_HIDE] = "隱藏";
					strings[ILocalization_Fields.PAGE_VIEW_ON_MAP] = "在地圖上查看";
					strings[ILocalization_Fields.RESPONSE_SERVICE_HOODNOTIFY] = DefaultOptions.BRAND_NAME + " 保持向您通報情況";
					strings[ILocalization_Fields.RESPONSE_SERVICE_IN_BACKGROUND] = " 頻道觀察在背景的新事件";
					strings[ILocalization_Fields.LOC_NOT_FOUND_TITLE] = "找不到位置";
					strings[ILocalization.TITLE_CATEGORIES] = "目錄";
					strings[ILocalization.TITLE_SEARCH] = "搜索";
					strings[ILocalization.TITLE_MY_CHANNELS] = "我的頻道";
                    strings[ILocalization.MENU_OPTION_LOGIN] = "登錄到現有的帳戶";
					strings[ILocalization.MENU_OPTION_NEW_ACCOUNT] = "建立新帳戶";
                    strings[ILocalization.REGISTER_SUCCESS] = "成功";
                    strings[ILocalization.REGISTER_COMPLETE] = "註冊完成!";
                    strings[ILocalization.REGISTER_BUSY] = "正在註冊...";
                    strings[ILocalization.REGISTER_BE_PATIENT] = "請稍等...";
                    strings[ILocalization.REGISTER_EMAIL] = "電郵";
                    strings[ILocalization.REGISTER_FIRSTNAME] = "姓";
                    strings[ILocalization.REGISTER_LASTNAME] = "名";
                    strings[ILocalization.REGISTER_PASSWORD] = "密碼";
                    strings[ILocalization.REGISTER_CONFIRM_PASSWORD] = "確認密碼";
                    strings[ILocalization.REGISTER_BIRTH_YEAR] = "出生年份";
                    strings[ILocalization.REGISTER_MALE] = "男";
                    strings[ILocalization.REGISTER_FEMALE] = "女";
					break;
				
				
				// Covers a subset of the keys and only the two error page URLs. Every other slot
				// keeps the value of the preceding load, which is English when the language was
				// reached through recomputeUrls, the constructor or PlatformString.
				case IStringProvider_Fields.LANGUAGE_KEY_GERMAN: 
					strings[ILocalization_Fields.MENU_EXPLANATION_REGISTER] = "Registrieren »";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID] = "Aktuell sind alle Ortungsverfahren deaktiviert! Möchten Sie CellID-Ortung aktivieren?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_NO] = "Nein";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_YES] = "Ja";
					strings[ILocalization_Fields.NETWORK_TIMEOUT_CANCEL] = "Abbrechen";
					// Slot 100 holds a prefix here. The English case sets it to the empty string,
					// so switching back from German clears the prefix.
					strings[100] = "vor ";
					strings[ILocalization_Fields.MIN_MINUTES_AGO] = " min";
					strings[ILocalization_Fields.MIN_HOURS_AGO] = " Stunden";
					strings[ILocalization_Fields.YESTERDAY] = "gestern";
					strings[ILocalization_Fields.MIN_DAYS_AGO] = " Tagen";
					strings[ILocalization_Fields.PAGE_WITHIN] = "innerhalb ";
					strings[ILocalization_Fields.SEARCH_WITHIN] = "innerhalb ";
					strings[ILocalization_Fields.PAGE_OUTDATED] = "Veraltet";
					strings[ILocalization_Fields.RUNNING_SOUND] = "klingeln";
					strings[ILocalization_Fields.RUNNING_SOUND_VIBRATE] = "vibrieren";
					strings[ILocalization_Fields.RUNNING_SOUND_SILENT] = "lautlos";
					strings[ILocalization_Fields.RUNNING_SOUND_OFF] = "aus";
					strings[ILocalization_Fields.CLOSING_MESSAGE] = DefaultOptions.BRAND_NAME + " wird beendet!";
					strings[ILocalization_Fields.MAP_PLEASE_WAIT] = "Bitte warten";
					strings[ILocalization_Fields.MAP_LOADING_MAP] = "Karte wird geladen";
					strings[ILocalization_Fields.MENU_OPTION_MORE_CHANNELS] = "Hinzufügen";
					strings[ILocalization_Fields.MENU_OPTION_CHANEL_SETTINGS] = "Einstellungen verändern";
					strings[ILocalization_Fields.ERROR_MESSAGE_TITLE] = "Fehler";
					strings[ILocalization_Fields.MAP_FIRST_LAUNCH_COMMENT] = "Das erstmalige Laden der Karte kann bis zu 30 sek. dauern. Alle weiteren Aufrufe nur noch wenige Sekunden.";
					strings[ILocalization_Fields.PAGE_HIDE] = "Ausblenden";
					strings[ILocalization_Fields.PAGE_VIEW_ON_MAP] = "Kartenansicht";
					strings[ILocalization_Fields.LOC_NOT_FOUND_TITLE] = "Keine Position";
					strings[ILocalization.MENU_OPTION_LOGIN] = "Anmelden";
					strings[ILocalization.MENU_OPTION_NEW_ACCOUNT] = "Neuen Acccount registrieren";
					strings[ILocalization.REGISTER_SUCCESS] = "Erfolgreich";
					strings[ILocalization.REGISTER_COMPLETE] = "Registrierung abgeschlossen!";
					strings[ILocalization.REGISTER_BUSY] = "Registriere ...";
					strings[ILocalization.REGISTER_BE_PATIENT] = "Bitte warten ...";
					strings[ILocalization.REGISTER_EMAIL] = "Email Adresse";
					strings[ILocalization.REGISTER_FIRSTNAME] = "Vorname";
					strings[ILocalization.REGISTER_LASTNAME] = "Nachname";
					strings[ILocalization.REGISTER_PASSWORD] = "Passwort";
					strings[ILocalization.REGISTER_CONFIRM_PASSWORD] = "Passwort bestätigen";
					strings[ILocalization.REGISTER_BIRTH_YEAR] = "Geburtsjahr";
					strings[ILocalization.REGISTER_MALE] = "Männlich";
					strings[ILocalization.REGISTER_FEMALE] = "Weiblich";
					strings[ILocalization_Fields.CHAT_ADDITION_SENDING] = " (wird gesendet...)";
					strings[ILocalization_Fields.CHAT_ADDITION_ERROR] = " (Senden fehlgeschlagen!)";
					strings[ILocalization_Fields.CHAT_TARGET_NOT_OBSERVERING] = " (Nicht gesendet! Empfänger ist nicht verbunden!)";
					strings[ILocalization_Fields.CHAT_SENDER_NOT_OBSERVERING] = " (Nicht gesendet! Sie sind nicht verbunden!)";
					strings[ILocalization_Fields.CHAT_SELF_IDENTIFIER] = "ich";
					strings[ILocalization_Fields.MENU_OPTION_CHAT] = "Chatten";
					strings[ILocalization_Fields.MENU_OPTION_WEBLINK] = "Webseite öffnen";
					strings[ILocalization_Fields.MENU_OPTION_CALL] = "Anrufen";
					strings[ILocalization_Fields.MENU_OPTION_SMS] = "SMS senden";
					strings[ILocalization_Fields.MENU_OPTION_MAP] = "Karte anzeigen";
					strings[ILocalization_Fields.MENU_OPTION_EMAIL] = "An Freund senden";
					strings[ILocalization_Fields.MENU_ACTION] = "Aktion auswählen:";
					strings[ILocalization_Fields.RESPONSE_DECLINE] = "Ablehnen";
					strings[ILocalization_Fields.NO_EVENTS_HISTORY] = "Geben Sie unten Ihre Nachricht ein!";
					strings[ILocalization_Fields.NO_EVENTS_FOUND_SUGGESTION] = "Tipp: Vergrößern Sie den Radius!";
					strings[ILocalization_Fields.RESPONSE_HEADER] = "Senden";
					strings[ILocalization_Fields.MENU_OPTION_HELP] = "Hilfe";
					strings[ILocalization_Fields.MENU_OPTION_REGISTER] = "Registrieren";
					strings[ILocalization_Fields.MENU_OPTION_ABOUT] = "Über";
					strings[ILocalization_Fields.MENU_OPTION_CLOSE] = "Beenden";
					strings[ILocalization_Fields.MENU_OPTION_SETTINGS] = "Einstellungen";
					strings[ILocalization_Fields.MENU_OPTION_CHANNELS] = "Channels verwalten";
					strings[ILocalization_Fields.MENU_BLOCK] = "Chat blockieren";
					strings[ILocalization_Fields.MENU_UNBLOCK] = "Blockierung aufheben";
					strings[ILocalization_Fields.PAGE_BACK] = "Zurück";
					strings[ILocalization_Fields.PAGE_ZOOM_IN] = "Vergrößern";
					strings[ILocalization_Fields.PAGE_ZOOM_OUT] = "Verkleinern";
					strings[ILocalization_Fields.PAGE_ADD_CHANNELS] = "Hinzufügen";
					strings[ILocalization_Fields.PAGE_EDIT] = "Ändern";
					strings[ILocalization_Fields.PAGE_REMOVE_CHANNEL] = "Löschen";
					strings[ILocalization_Fields.PAGE_PIN_BOOKMARK] = "Merken";
					strings[ILocalization_Fields.PAGE_UNPIN_BOOKMARK] = "Marker löschen";
					strings[ILocalization_Fields.MENU_OPTION_CONFIGURE] = "Ändern";
					strings[ILocalization_Fields.ROAMING_NAME] = "Roaming Warnung";
					strings[ILocalization_Fields.ROAMING_WARNING] = "Sie befinden sich vermutlich gerade im Ausland\nAbhängig von Ihrem Mobilfunkvertrag können höhere Kosten als in Ihrem Heimatmobilfunknetz entstehen.\n\nMöchten Sie dennoch Datendienste nutzen?";
					strings[ILocalization_Fields.UPDATE_AVAILABLE] = "Ein Update für " + DefaultOptions.BRAND_NAME + " ist verfügbar. Die Installation wird dringend empfohlen.\n\nMöchten Sie nun " + DefaultOptions.BRAND_NAME + " aktualisieren?";
					strings[ILocalization_Fields.UPDATE_REMINDER] = DefaultOptions.BRAND_NAME + " wurde nun beendet";
					strings[ILocalization_Fields.UPDATE_TITLE] = "Update verfügbar";
					strings[ILocalization_Fields.CONFIGURING_MESSAGE] = "Vielen Dank. Wir konfigurieren nun " + DefaultOptions.BRAND_NAME + " für Sie.";
					strings[ILocalization_Fields.CALL_INDICATOR] = "Eingehender Anruf!";
					strings[ILocalization_Fields.CONNECTED_TICKER] = DefaultOptions.BRAND_NAME + " ist nun online";
					strings[ILocalization_Fields.NOT_CONNECTED_TICKER] = DefaultOptions.BRAND_NAME + ": Verbindung verloren";
					strings[ILocalization_Fields.CONNECTED_INDICATOR] = DefaultOptions.BRAND_NAME + " ist live!";
					strings[ILocalization_Fields.NOT_CONNECTED_INDICATOR] = DefaultOptions.BRAND_NAME + " ist offline";
					strings[ILocalization_Fields.NO_EVENTS_FOUND] = "Aktuell keine Ergebnisse";
					strings[ILocalization_Fields.SEARCH_COLLECTING_INFORMATION] = "Daten werden zusammengestellt ...";
					strings[ILocalization_Fields.SEARCH_NO_SERVER_RESPONSE] = "Es konnte keine Verbingung hergestellt werden. Bitte versuchen Sie es später nochmal!";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION] = "Position wird ermittelt...";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION_FIN] = "Position gefunden. Verbindung wird hergestellt...";
					strings[ILocalization_Fields.QUICKTIP_ESTABLISHING_CONNECTION] = "Verbunden mit " + DefaultOptions.BRAND_NAME + ". Channels werden geladen...";
					strings[ILocalization_Fields.QUICKTIP_FETCHING_CHANNELS] = "Inhalte werden geladen...";
					strings[ILocalization_Fields.HEADER_QUICKTIP] = "Tipp";
					strings[ILocalization_Fields.QUICKTIP_BOOMARK_DONE] = "Dieses Ergebnis is jetzt festgenagelt und wird nicht mehr automatisch entfernt.";
					strings[ILocalization_Fields.EULA_TITLE] = "Endnutzer Vereinbarung";
					strings[ILocalization_Fields.EULA_CONFIRM] = "Annehmen";
					strings[ILocalization_Fields.EULA_DENIED] = "Ablehnen";
					strings[ILocalization_Fields.RESPONSE_ACCEPT] = "Annehmen";
                    strings[ILocalization.TITLE_BUTTONS] = "Menü";
                    strings[ILocalization.ACTION_TITLE] = "Aktionen";
					// Keys 144 and 148 to 152 are written by number; the English case fills the
					// same numbers.
					strings[144] = "Nickname";
					strings[151] = "WLAN/CellID";
					strings[149] = "WLAN/GPS/CellID";
					strings[150] = "nur GPS";
					strings[152] = "Positionierung";

					// Built from strings[151], so the assignment of 151 above must come first. If
					// it came later, the text would carry the previous language's label; in this
					// order the sentence contains "WLAN/CellID".
					string roaming_mesg = DefaultOptions.BRAND_NAME + " kann neben GPS auch " + strings[151]
						+ " zur Positionierung (auch in Gebäuden) nutzen.\nSollte die Positionierung über " + strings[151]
						+ " fehlschlagen, wird GPS verwendet.\nSie können diese Option jederzeit unter Einstellungen ändern!";

					strings[148] = roaming_mesg;
					// Only the two error page names change. Every other URL keeps the value set by
					// the English load.
					urls[31] = "GGPSNotActiveError.html";
					urls[30] = "GGPSNotAllowedError.html";
					break;
				
				// Also handles any key that no other case names; currentLanguage still records
				// that key afterwards.
				case IStringProvider_Fields.LANGUAGE_KEY_ENGLISH: 
				default: 
					strings[ILocalization_Fields.DISTANCE_OLD] = "";
					strings[ILocalization_Fields.TIME_OLD] = "";
					strings[ILocalization_Fields.TITLE_BUTTONS] = "Menu";
                    strings[ILocalization.ACTION_TITLE] = "Actions";
					strings[ILocalization_Fields.MENU_OPTION_REGISTER] = "Register";
					strings[ILocalization_Fields.MENU_OPTION_HELP] = "Help";
					strings[ILocalization_Fields.MENU_OPTION_ABOUT] = "About";
					strings[ILocalization_Fields.MENU_OPTION_CLOSE] = "Off";
					strings[ILocalization_Fields.MENU_OPTION_SETTINGS] = "Settings";
					strings[ILocalization_Fields.MENU_OPTION_CHANNELS] = "Move Channels";
					strings[ILocalization_Fields.MENU_BLOCK] = "Block chat";
					strings[ILocalization_Fields.MENU_UNBLOCK] = "Unblock chat";
					strings[ILocalization_Fields.PAGE_BACK] = "Back";
					strings[ILocalization_Fields.PAGE_ZOOM_IN] = "Zoom in";
					strings[ILocalization_Fields.PAGE_ZOOM_OUT] = "Zoom out";
					strings[ILocalization_Fields.PAGE_ADD_CHANNELS] = "Add";
					strings[ILocalization_Fields.PAGE_EDIT] = "Edit";
					strings[ILocalization_Fields.PAGE_REMOVE_CHANNEL] = "Remove";
					strings[ILocalization_Fields.PAGE_PIN_BOOKMARK] = "Pin";
					strings[ILocalization_Fields.PAGE_UNPIN_BOOKMARK] = "Unpin";
					strings[ILocalization_Fields.MENU_OPTION_CONFIGURE] = "Configure";
					strings[ILocalization_Fields.ROAMING_WARNING] = "Your phone is currently in roaming mode.\n Depending on your data plan, using " + DefaultOptions.BRAND_NAME + " may be more expensive than in your home network. \n\nWould you like to connect anyway?";
					strings[ILocalization_Fields.ROAMING_NAME] = "roaming warning";
					strings[ILocalization_Fields.UPDATE_AVAILABLE] = "There is an update for " + DefaultOptions.BRAND_NAME + " available. It is highly recommended to install it.\n\n    \tDo you want to update " + DefaultOptions.BRAND_NAME + " now?";
					strings[ILocalization_Fields.UPDATE_REMINDER] = "";
					strings[ILocalization_Fields.UPDATE_TITLE] = "update available";
					strings[142] = "How do you like the channel?";
					strings[143] = "Please enter a nickname.";
					strings[ILocalization_Fields.CONFIGURING_MESSAGE] = "Thank you. We are now configuring " + DefaultOptions.BRAND_NAME + " for you.";
					strings[ILocalization_Fields.RUNNING_INDICATOR] = "";
					strings[ILocalization_Fields.CALL_INDICATOR] = "Incoming CALL!";
					strings[ILocalization_Fields.CONNECTED_TICKER] = DefaultOptions.BRAND_NAME + " is now connected";
					strings[ILocalization_Fields.NOT_CONNECTED_TICKER] = DefaultOptions.BRAND_NAME + " lost connection";
					strings[ILocalization_Fields.CONNECTED_INDICATOR] = DefaultOptions.BRAND_NAME + " is active!";
					strings[ILocalization_Fields.NOT_CONNECTED_INDICATOR] = DefaultOptions.BRAND_NAME + " is not connected";
					strings[ILocalization_Fields.CLOSING_MESSAGE] = DefaultOptions.BRAND_NAME + " is shutting down!";
					// Blanks the slot that the German case fills with a prefix.
					strings[100] = "";
					strings[ILocalization_Fields.NO_EVENTS_FOUND] = "Currently no events";
					strings[ILocalization_Fields.NO_EVENTS_FOUND_SUGGESTION] = "Enlarge scope to obtain more results.";
					strings[ILocalization_Fields.NO_EVENTS_HISTORY] = "Start typing below!";
					strings[ILocalization_Fields.CHAT_ADDITION_SENDING] = " (sending...)";
					strings[ILocalization_Fields.CHAT_ADDITION_ERROR] = " (sending failed!)";
					strings[ILocalization_Fields.CHAT_TARGET_NOT_OBSERVERING] = " (Not sent! Target is not connected!)";
					strings[ILocalization_Fields.CHAT_SENDER_NOT_OBSERVERING] = " (Not sent! You are not connected!)";
					strings[ILocalization_Fields.CHAT_SELF_IDENTIFIER] = "me";
					strings[ILocalization_Fields.MENU_OPTION_CHAT] = "Enter chat";
					strings[ILocalization_Fields.MENU_OPTION_WEBLINK] = "Go to website";
					strings[ILocalization_Fields.MENU_OPTION_CALL] = "Call";
					strings[ILocalization_Fields.MENU_OPTION_SMS] = "Send sms";
					strings[ILocalization_Fields.MENU_OPTION_MAP] = "Show on map";
					strings[ILocalization_Fields.MENU_OPTION_EMAIL] = "Send to a friend";
					strings[ILocalization_Fields.MENU_ACTION] = "Select action:";
					strings[ILocalization_Fields.RESPONSE_ACCEPT] = "accept";
					strings[ILocalization_Fields.RESPONSE_DECLINE] = "decline";
					strings[ILocalization_Fields.RESPONSE_HEADER] = "send";
					strings[ILocalization_Fields.MENU_EXPLANATION_REGISTER] = "register now »";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID] = "Currently, all positioning methods are disabled! Do you want to activate CellID positioning?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_NO] = "No";
					strings[ILocalization_Fields.SETTINGS_ENABLE_CELLID_YES] = "Yes";
					strings[ILocalization_Fields.NETWORK_TIMEOUT_CANCEL] = "Cancel";
					strings[ILocalization_Fields.EULA_CONFIRM_OK] = "OK";
					strings[ILocalization_Fields.DISTANCE_METERS] = " m";
					strings[ILocalization_Fields.DISTANCE_KILOMETERS] = " km";
					strings[ILocalization_Fields.DISTANCE_FEET] = " ft";
					strings[ILocalization_Fields.DISTANCE_YARDS] = " yd";
					strings[ILocalization_Fields.DISTANCE_MILES] = " mi";
					strings[ILocalization_Fields.NOW] = "< 1";
					strings[ILocalization_Fields.MIN_MINUTES_AGO] = " min ago";
					strings[ILocalization_Fields.MIN_HOURS_AGO] = " hours ago";
					strings[ILocalization_Fields.YESTERDAY] = "yesterday";
					strings[ILocalization_Fields.MIN_DAYS_AGO] = " days ago";
					strings[ILocalization_Fields.PAGE_WITHIN] = "within ";
					strings[ILocalization_Fields.PAGE_OUTDATED] = "Outdated";
					strings[ILocalization_Fields.SEARCH_COLLECTING_INFORMATION] = "Collecting information ...";
					strings[ILocalization_Fields.SEARCH_NO_SERVER_RESPONSE] = "Sorry, there is currently a connection problem. Please try again later!";
					strings[ILocalization_Fields.SEARCH_WITHIN] = "within ";
					strings[ILocalization_Fields.SEARCH_FURTHER] = "further than ";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION] = "Finding your location...";
					strings[ILocalization_Fields.QUICKTIP_FINDING_LOCATION_FIN] = "Found your location. Connecting...";
					strings[ILocalization_Fields.QUICKTIP_ESTABLISHING_CONNECTION] = "Connected to " + DefaultOptions.BRAND_NAME + ". Getting your channels...";
					strings[ILocalization_Fields.QUICKTIP_FETCHING_CHANNELS] = "Fetching content...";
					strings[ILocalization_Fields.HEADER_QUICKTIP] = "QuickTip";
					strings[ILocalization_Fields.QUICK_TIP_DEFAULT_WELCOME] = "Welcome to Evrerio!\nThis is the main deck. Press \"add\" for more channels, or keep a channel pressed to drag it to additional pages or in the trash bin.";
					strings[ILocalization_Fields.QUICKTIP_BOOMARK_DONE] = "You bookmarked this result. It will no longer be automatically removed. To undo, press pin again.";
					strings[ILocalization_Fields.QUICKTIP_BUY] = "";
					
				strings[ILocalization_Fields.RUNNING_SOUND] = "ring";
					strings[ILocalization_Fields.RUNNING_SOUND_VIBRATE] = "vibrate";
					strings[ILocalization_Fields.RUNNING_SOUND_SILENT] = "silent";
					strings[ILocalization_Fields.RUNNING_SOUND_OFF] = "off";
					strings[ILocalization_Fields.STATE_OFFLINE] = "offline";
					strings[ILocalization_Fields.STATE_ONLINE] = "online";
					strings[ILocalization_Fields.EULA_TITLE] = "End User License Agreement";
					strings[ILocalization_Fields.EULA_CONFIRM] = "Accept";
					strings[ILocalization_Fields.EULA_DENIED] = "Decline";
					strings[ILocalization_Fields.SETTINGS_USE_GPS_IN_FOREGROUND] = "Use GPS in foreground";
					strings[ILocalization_Fields.EULA] = EnglishEULA.eula;
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS] = "GPS is currently disabled! Do you want to enable it now?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS_TITLE] = "Enable GPS?";
					strings[ILocalization_Fields.SETTINGS_ENABLE_GPS_DISCLAIMER] = "Note: GPS is only used when " + DefaultOptions.BRAND_NAME + " is running in the foreground.";
					strings[ILocalization_Fields.SETTINGS_DISABLE_GPS_DISCLAIMER] = DefaultOptions.BRAND_NAME + " will not use GPS.";
					strings[ILocalization_Fields.SETTINGS_ONCE_GPS_DISCLAIMER] = DefaultOptions.BRAND_NAME + " just uses GPS once when it is brought to front.";
					strings[ILocalization_Fields.SETTINGS_LOW_GPS_DISCLAIMER] = "GPS is activated once a minute.";
					strings[ILocalization_Fields.SETTINGS_ALWAYS_GPS_DISCLAIMER] = "GPS update every 5 seconds. Warning: High energy consumption.";
					strings[ILocalization_Fields.MAP_PLEASE_WAIT] = "Please wait";
					strings[ILocalization_Fields.MAP_LOADING_MAP] = "Loading map ...";
					strings[ILocalization_Fields.MENU_OPTION_MORE_CHANNELS] = "Add channels";
					strings[ILocalization_Fields.MENU_OPTION_CHANEL_SETTINGS] = "Change settings";
					strings[ILocalization_Fields.ERROR_MESSAGE_TITLE] = "Error";
					strings[ILocalization_Fields.MAP_FIRST_LAUNCH_COMMENT] = "First launch of map may take up to 30 sec. All future map displays will take only a few seconds.";
					strings[ILocalization_Fields.STORE_CHANNELS] = "Channel Store";
					strings[ILocalization_Fields.PAGE_HIDE] = "Hide";
					strings[ILocalization_Fields.PAGE_VIEW_ON_MAP] = "View on map";
					strings[ILocalization_Fields.RESPONSE_SERVICE_HOODNOTIFY] = DefaultOptions.BRAND_NAME + " keeps you informed!";
					strings[ILocalization_Fields.RESPONSE_SERVICE_IN_BACKGROUND] = " channel(s) observed for new events in background";
					strings[ILocalization_Fields.LOC_NOT_FOUND_TITLE] = "Location Not Found";
					strings[ILocalization.TITLE_CATEGORIES] = "Categories";
					strings[ILocalization.TITLE_SEARCH] = "Search";
					strings[ILocalization.TITLE_MY_CHANNELS] = "My Channels";
					strings[ILocalization.SEARCH_HOOD_LOADING_FEATURED_CHANNELS] = "Loading featured channels...";
					strings[ILocalization.SEARCH_HOOD_LOADING_SEARCH] = "Loading channels...";
					strings[ILocalization.SEARCH_HOOD_NOTHING_FOUND] = "No channels found";
					strings[ILocalization.SEARCH_HOOD_SUBSCRIBE_NOW] = "Subscribe now!";
					strings[ILocalization.SEARCH_HOOD_BUY_NOW] = "Buy now!";
					strings[ILocalization.SEARCH_HOOD_UNSUBSCRIBE] = "Unsubscribe now";
					strings[ILocalization.SEARCH_HOOD_ENTER_KEYWORDS] = "Enter keywords";
					strings[ILocalization.SEARCH_HOOD_FREE] = "Free";
					strings[ILocalization.SEARCH_HOOD_PAID] = "Already paid for";
					strings[ILocalization.SEARCH_HOOD_NO_COMMENTS] = "No comments yet";
                    strings[ILocalization.MENU_OPTION_LOGIN] = "Sign in to existing account";
					strings[ILocalization.MENU_OPTION_NEW_ACCOUNT] = "Create new account";
                    strings[ILocalization.REGISTER_SUCCESS] = "Success";
                    strings[ILocalization.REGISTER_COMPLETE] = "Registration complete!";
                    strings[ILocalization.REGISTER_BUSY] = "Registering...";
                    strings[ILocalization.REGISTER_BE_PATIENT] = "Please wait...";
                    strings[ILocalization.CHANNEL_VIEW_MAP] = "Map mode";
                    strings[ILocalization.CHANNEL_VIEW_NAVIGATE] = "Navigate there";
                    strings[ILocalization.CHANNEL_VIEW_LOCATION] = "My location";
                    strings[ILocalization.REGISTER_EMAIL] = "Email address";
                    strings[ILocalization.REGISTER_FIRSTNAME] = "First name";
                    strings[ILocalization.REGISTER_LASTNAME] = "Family name";
                    strings[ILocalization.REGISTER_PASSWORD] = "Password";
                    strings[ILocalization.REGISTER_CONFIRM_PASSWORD] = "Confirm password";
                    strings[ILocalization.REGISTER_BIRTH_YEAR] = "Year of Birth";
                    strings[ILocalization.REGISTER_MALE] = "Male";
                    strings[ILocalization.REGISTER_FEMALE] = "Female";
					strings[144] = "Nickname";
					strings[151] = "WIFI/CellID";
					strings[149] = "WIFI/GPS/CellID";
					strings[150] = "GPS only";
					strings[152] = "Positioning";

					// Same ordering rule as the German text: strings[151] is set above, so the
					// message reads "WIFI/CellID".
					string description = "In addition to GPS " + DefaultOptions.BRAND_NAME + " can also use " + strings[151]
						+ " to determine your position even indoors.\nIf position can not be obtained by " + strings[151]
						+ ", GPS will be used instead.\nYou can change this option in the settings screen.";

					strings[148] = description;
					urls[15] = DefaultOptions.URL_SERVER_TIER + DefaultOptions.URL_RELEASE + "aq" + DefaultOptions.URL_LOOKUP + ".evrerio.example";
					
					// Common prefix for the server and help URLs: a scheme, the server tier and
					// release parts, and a fixed fragment. Each URL below appends a DefaultOptions
					// host part and the domain to it.
					string aqolinkUrl = "http://" + DefaultOptions.URL_SERVER_TIER + DefaultOptions.URL_RELEASE + "aq";
					urls[7] = aqolinkUrl + DefaultOptions.URL_MIDDLE_WARE + ".evrerio.example";
					// platformString sits between the help path and the page name. With "abc/" the
					// page ends in help/abc/fliplist; with the initial empty value it ends in
					// help/fliplist.
					urls[1] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/help/" + platformString + "fliplist";
					urls[0] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/help/" + platformString + "overview";
					urls[2] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/help/" + platformString + "settings";
					urls[3] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/help/" + platformString + "resultlist";
					urls[4] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/help/" + platformString + "channelmap";
					urls[16] = aqolinkUrl + DefaultOptions.URL_SHOP + ".evrerio.example/user/channels/new.htm";
					urls[17] = aqolinkUrl + DefaultOptions.URL_SHOP + ".evrerio.example/user/channels/my.htm";
					urls[18] = aqolinkUrl + DefaultOptions.URL_SHOP + ".evrerio.example/user/channels/edit.htm";
					urls[6] = aqolinkUrl + DefaultOptions.URL_DOWNLOAD + ".evrerio.example";
					// Urls 8 to 35 that start from urls[7] must be assigned after it. Moving them
					// above the urls[7] line would make them start from the previous language load's
					// value, or from null on the first load.
					urls[8] = urls[7] + "/client/subscription";
					// Set from a fixed literal, so this entry does not follow DefaultOptions or
					// platformString.
					urls[32] = "http://192.168.178.75/client/json/metadata";
					urls[5] = urls[7] + "/user/account/activate.htm";
					urls[9] = urls[7] + "/client/createCredentials";
					urls[11] = urls[7] + "/client/generateNonce";
					urls[10] = urls[7] + "/recommend/recommend";
					urls[12] = "http://maps.google.com/staticmap?";
					urls[13] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/mobile/add";
					urls[14] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/mobile/remove";
					urls[19] = urls[7] + "/servlets-war/xcode";
					urls[20] = aqolinkUrl + DefaultOptions.URL_WWW + ".evrerio.example/map/iphone";
					urls[21] = urls[7] + "/user/json/account/register.json";
					urls[34] = urls[7] + "/client/subscription";
					urls[33] = urls[7] + "/user/json/channels/new.json";
					urls[35] = urls[7] + "/user/json/channels/detail.json";
					urls[22] = urls[7] + "//store2/channels/list.json";
					urls[23] = urls[7] + "//store2/channels/search.json";
					urls[24] = urls[7] + "//store2/channels/search_suggestions.json";
					urls[25] = urls[7] + "//store2/channels/detail.json";
					urls[26] = urls[7] + "//store2/channels/ratings.json";
					urls[27] = urls[7] + "//store2/channels/subscribe.json";
					urls[28] = urls[7] + "//store2/channels/unsubscribe.json";
					urls[29] = urls[7] + "//store2/channels/rate.json";
					
					// English names of the two error pages, which the German case replaces.
					urls[31] = "EGPSNotActiveError.html";
					urls[30] = "EGPSNotAllowedError.html";
					break;
				
			}
			// Recorded before the override loop, which compares against it. For an unknown key,
			// the English text is loaded but only overrides registered under that same unknown key
			// are applied.
			currentLanguage = nuLanguage;
            // The lock is held across the whole loop, so the Count read once stays valid while
            // override_Renamed adds entries from another thread.
            Monitor.Enter(overrides.SyncRoot);
			try
			{
				for (count = overrides.Count, i = 0; i < count; i++)
				{
					o = (StringOverride) overrides[i];
					if (o.language == currentLanguage)
					{
						// Entries apply in insertion order, so of two overrides with the same
						// language and key the later one wins. An identification outside 0 to 152
						// throws IndexOutOfRangeException here, during this call and every later
						// one for that language.
						strings[o.identification] = o.nuString;
					}
				}
			}
			finally
			{
                Monitor.Exit(overrides.SyncRoot);
			}
		}
		
		/// <summary>
		/// The record is stored even when language differs from the current one, and it is applied
		/// whenever that language is loaded. The closing switch reloads the current case so that a
		/// matching override takes effect at once.
		/// </summary>
		public virtual void  override_Renamed(short language, short toOverride, System.String overrideString)
		{
            Monitor.Enter(overrides.SyncRoot);
			try
			{
				overrides.Add(new StringOverride(this, language, toOverride, overrideString));
			}
			finally
			{
                Monitor.Exit(overrides.SyncRoot);
			}
			switchToLanguage(currentLanguage);
		}
		
		/// <summary>
		/// One replacement text: the language key it belongs to, the string key it replaces
		/// (identification) and the text itself (nuString). switchToLanguage reads these public
		/// fields directly.
		/// </summary>
		private class StringOverride
		{
			public StringOverride(StringProvider enclosingInstance, short language, short type, System.String string_Renamed)
			{
                InitBlock(enclosingInstance);
				this.language = language;
				this.identification = type;
				this.nuString = string_Renamed;
			}
			private void  InitBlock(StringProvider enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public StringProvider Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private StringProvider enclosingInstance;
			public short language;
			public short identification;
			public System.String nuString;
		}
	}
}
