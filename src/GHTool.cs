using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Static helpers: text table rows, enums by name, saved dictionaries, sprites and the object
/// moves of the HUD and the weapons.
/// </summary>
public class GHTool
{
	// The time a HUD element takes to slide in or out.
	private const float MOVE_IN_OUT_TIME = 0.2f;

	// Where each HUD element stands when shown, locally and in the world, taken the first time it
	// is moved in or out.
	private static Dictionary<GameObject, Vector3> bakedLocalPositions = new Dictionary<GameObject, Vector3>();
	private static Dictionary<GameObject, Vector3> bakedPositions = new Dictionary<GameObject, Vector3>();

	//============ text tables ========

	/// <summary>
	/// The rows of a table under Resources, each split into its cells: the header row, blank rows and rows
	/// whose first cell is "*" or empty are left out; null when the table is missing.
	/// </summary>
	public static List<string[]> LoadTableRows(string iFileName){
		TextAsset dataFileText = (TextAsset)Resources.Load(iFileName, typeof(TextAsset));
		if (dataFileText == null){
			Debug.LogError("Can't load " + iFileName + ".txt");
			return null;
		}
		List<string[]> tableRows = new List<string[]>();
		string[] rows = dataFileText.text.Split('\n');
		for (int i = 1; i < rows.Length; i++){
			if (rows[i].Trim() == string.Empty){
				continue;
			}
			string[] cols = ParseRow(rows[i]);
			if (cols[0].Trim() != "*" && cols[0].Trim() != string.Empty){
				tableRows.Add(cols);
			}
		}
		return tableRows;
	}

	/// <summary>
	/// One text a language from the row's cells from iFirstIndex on; an empty cell takes the first language's.
	/// </summary>
	public static string[] GetLanguageTexts(string[] iCols, int iFirstIndex){
		string[] texts = new string[GHConst.LANGUAGE_COUNT];
		texts[0] = iCols[iFirstIndex].Trim();
		for (int j = 1; j < GHConst.LANGUAGE_COUNT; j++){
			texts[j] = texts[0];
			if (iFirstIndex + j < iCols.Length && iCols[iFirstIndex + j].Trim() != string.Empty){
				texts[j] = iCols[iFirstIndex + j].Trim();
			}
		}
		return texts;
	}

	/// <summary>
	/// Splits one row of a comma separated table. A cell in double quotes may hold commas, and ""
	/// inside it stands for one quote. The line break at the end of the row is not part of the
	/// last cell.
	/// </summary>
	public static string[] ParseRow(string iRow){
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool inQuotes = false;
		string row = iRow.TrimEnd('\r', '\n');

		for (int i = 0; i < row.Length; i++){
			char c = row[i];
			if (inQuotes){
				if (c == '"'){
					if (i + 1 < row.Length && row[i + 1] == '"'){
						cell.Append('"');
						i++;
					} else {
						inQuotes = false;
					}
				} else {
					cell.Append(c);
				}
			} else if (c == '"'){
				inQuotes = true;
			} else if (c == ','){
				cells.Add(cell.ToString());
				cell.Length = 0;
			} else {
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString());

		return cells.ToArray();
	}

	/// <summary>
	/// The value of the enum iType named iName, or null when it has no value of that name.
	/// </summary>
	public static object GetEnum(Type iType, string iName){
		if (Enum.IsDefined(iType, iName)){
			return Enum.Parse(iType, iName);
		}
		return null;
	}

	//============ saved dictionaries ========

	// A key that is missing gives the type's empty value.

	public static bool GetBoolFromDict(string iKey, Dictionary<string, object> iDict){
		if (!iDict.ContainsKey(iKey)){
			return false;
		}
		return Convert.ToBoolean(iDict[iKey]);
	}

	public static int GetIntFromDict(string iKey, Dictionary<string, object> iDict){
		if (!iDict.ContainsKey(iKey)){
			return 0;
		}
		return Convert.ToInt32(iDict[iKey]);
	}

	public static float GetFloatFromDict(string iKey, Dictionary<string, object> iDict){
		if (!iDict.ContainsKey(iKey)){
			return 0f;
		}
		return Convert.ToSingle(iDict[iKey]);
	}

	public static string GetStringFromDict(string iKey, Dictionary<string, object> iDict){
		if (!iDict.ContainsKey(iKey)){
			return string.Empty;
		}
		return Convert.ToString(iDict[iKey]);
	}

	public static Dictionary<string, int> ConvertToIntDictionary(Dictionary<string, object> iDict){
		Dictionary<string, int> result = new Dictionary<string, int>();
		foreach (KeyValuePair<string, object> entry in iDict){
			result[entry.Key] = Convert.ToInt32(entry.Value);
		}
		return result;
	}

	// Times are saved as their text, so they are read back from it.
	public static Dictionary<string, DateTime> ConvertToTimeDictionary(Dictionary<string, object> iDict){
		Dictionary<string, DateTime> result = new Dictionary<string, DateTime>();
		foreach (KeyValuePair<string, object> entry in iDict){
			result[entry.Key] = Convert.ToDateTime(entry.Value);
		}
		return result;
	}

	public static List<int> ConvertToIntList(List<object> iList){
		List<int> result = new List<int>();
		foreach (object value in iList){
			result.Add(Convert.ToInt32(value));
		}
		return result;
	}

	//============ strings ========

	public static string ReplaceStringInString(string iString, string iOldString, string iNewString){
		return iString.Replace(iOldString, iNewString);
	}

	/// <summary>
	/// Hours, minutes and seconds as h:mm:ss, e.g. 2:59:59; the hours are not wrapped at a day.
	/// </summary>
	public static string ShowTimeSpan(TimeSpan iTimeSpan){
		int hours = (int)iTimeSpan.TotalHours;
		return hours + ":" + iTimeSpan.Minutes.ToString("00") + ":" + iTimeSpan.Seconds.ToString("00");
	}

	//============ device ========

	/// <summary>
	/// Schedules a notification iSeconds from now. One already scheduled under the same id is
	/// replaced. Nothing is scheduled when the player turned notifications off.
	/// </summary>
	public static void DoLocalNotification(int iSeconds, string iTitle, string iMessage, int iID){
		if (!GameModel.allowNotification){
			return;
		}

		foreach (UnityEngine.iOS.LocalNotification scheduled in UnityEngine.iOS.NotificationServices.scheduledLocalNotifications){
			if (scheduled.userInfo != null && scheduled.userInfo.Contains("id") && (int)scheduled.userInfo["id"] == iID){
				UnityEngine.iOS.NotificationServices.CancelLocalNotification(scheduled);
			}
		}

		UnityEngine.iOS.LocalNotification notification = new UnityEngine.iOS.LocalNotification();
		notification.fireDate = DateTime.Now.AddSeconds(iSeconds);
		notification.alertAction = iTitle;
		notification.alertBody = iMessage;
		Hashtable userInfo = new Hashtable();
		userInfo["id"] = iID;
		notification.userInfo = userInfo;
		UnityEngine.iOS.NotificationServices.ScheduleLocalNotification(notification);
	}

	public static string GetAdvertisingID(){
		return SystemInfo.deviceUniqueIdentifier;
	}

	//============ sprites and skins ========

	public static Texture GetSkinFrom(SkinID iSkinID){
		return Resources.Load("Skins/" + iSkinID, typeof(Texture)) as Texture;
	}

	public static void ChangeSprite(tk2dSprite iSprite, string iSpriteName){
		iSprite.SetSprite(iSpriteName);
	}

	public static void ChangeSprite(GameObject iGameObject, string iSpriteName){
		SwitchImageTo(iGameObject, iSpriteName);
	}

	public static void SwitchImageTo(GameObject iGameObject, string iSpriteName){
		iGameObject.GetComponent<tk2dBaseSprite>().SetSprite(iSpriteName);
	}

	//============ moves ========
	// Positions, scales and rotations are local, as the objects' animations take them.

	private static void BakePosition(GameObject iGameObject){
		if (!bakedPositions.ContainsKey(iGameObject)){
			bakedLocalPositions[iGameObject] = iGameObject.transform.localPosition;
			bakedPositions[iGameObject] = iGameObject.transform.position;
		}
	}

	/// <summary>
	/// Where iGameObject stands in the world when shown (iIsIn) or hidden. Its shown place is the
	/// one it had when it was first moved in or out; hidden, it is off screen in the same row.
	/// </summary>
	public static Vector3 GetBakedPosition(GameObject iGameObject, bool iIsIn){
		BakePosition(iGameObject);
		if (iIsIn){
			return bakedPositions[iGameObject];
		}
		return OffScreen(bakedPositions[iGameObject]);
	}

	public static void MoveIn(GameObject iGameObject){
		BakePosition(iGameObject);
		MoveTo(iGameObject, bakedLocalPositions[iGameObject], MOVE_IN_OUT_TIME);
	}

	public static void MoveOut(GameObject iGameObject){
		BakePosition(iGameObject);
		MoveTo(iGameObject, OffScreen(bakedLocalPositions[iGameObject]), MOVE_IN_OUT_TIME);
	}

	// Moved out sideways only, an object keeps its row (HUD.ShowDiamondText brings a label back in it).
	private static Vector3 OffScreen(Vector3 iPosition){
		return new Vector3(GHConst.POS_OFF_SCREEN.x, iPosition.y, iPosition.z);
	}

	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration){
		MoveTo(iGameObject, iPosition, iDuration, 0f, EZAnimation.EASING_TYPE.ExponentialOut);
	}

	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, EZAnimation.EASING_TYPE iEasing, float iDuration, float iDelay){
		MoveTo(iGameObject, iPosition, iDuration, iDelay, iEasing);
	}

	public static void MoveTo(GameObject iGameObject, Vector3 iPosition, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasing){
		AnimatePosition.Do(iGameObject, EZAnimation.ANIM_MODE.To, iPosition, EZAnimation.GetInterpolator(iEasing),
		                   iDuration, iDelay, null, null);
	}

	public static void MoveBy(GameObject iGameObject, Vector3 iOffset, float iDuration){
		AnimatePosition.Do(iGameObject, EZAnimation.ANIM_MODE.By, iOffset, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                   iDuration, 0f, null, null);
	}

	public static void Move(GameObject iGameObject, Vector3 iStartPosition, Vector3 iEndPosition, float iDuration){
		AnimatePosition.Do(iGameObject, EZAnimation.ANIM_MODE.FromTo, iStartPosition, iEndPosition, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                   iDuration, 0f, null, null);
	}

	public static void ScaleTo(GameObject iGameObject, Vector3 iScale, float iDuration){
		AnimateScale.Do(iGameObject, EZAnimation.ANIM_MODE.To, iScale, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                iDuration, 0f, null, null);
	}

	// Multiplies the scale by iFactor, so (-1, 1, 1) mirrors the object.
	public static void ScaleBy(GameObject iGameObject, Vector3 iFactor){
		ScaleBy(iGameObject, iFactor, 0f);
	}

	public static void ScaleBy(GameObject iGameObject, Vector3 iFactor, float iDuration){
		AnimateScale.Do(iGameObject, EZAnimation.ANIM_MODE.By, iFactor, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                iDuration, 0f, null, null);
	}

	public static void Scale(GameObject iGameObject, Vector3 iStartScale, Vector3 iEndScale, float iDuration){
		AnimateScale.Do(iGameObject, EZAnimation.ANIM_MODE.FromTo, iStartScale, iEndScale, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                iDuration, 0f, null, null);
	}

	public static void RotateTo(GameObject iGameObject, Vector3 iEulerAngles, float iDuration){
		AnimateRotation.Do(iGameObject, EZAnimation.ANIM_MODE.To, iEulerAngles, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
		                   iDuration, 0f, null, null);
	}
}
