/*
 * Builds and tracks one StageInfo per stage. Initialize reads saved states and construction start
 * times from JSON, then merges them with the rows of a text resource that supplies costs, build
 * time and names. GetJSONString writes the same two maps back out. Stages that are constructing,
 * or bought through BuyStage, join an arriving list. A coroutine started in Start checks that list
 * every second: finished stages are unlocked, removed and reported through
 * doneArrivingStageDelegate, and the rest get a countdown sent to the HUD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class StageModel : MonoBehaviour {
        public DoneArrivingStageDelegate doneArrivingStageDelegate;
        public UpdateStageArrivalTimerDelegate updateStageArrivalTimerDelegate;
        /// <summary>
        /// Filled only by LoadAllStageInfo, so lookups before Initialize find nothing and log an
        /// error.
        /// </summary>
        private Dictionary<StageID, StageInfo> allStageInfo = new Dictionary<StageID, StageInfo>();
        /// <summary>
        /// Stages whose construction timer CheckArrivalStatus still polls.
        /// </summary>
        private List<StageInfo> allArrivingStages = new List<StageInfo>();

        public delegate void DoneArrivingStageDelegate(StageInfo iStageInfo);
        public delegate void UpdateStageArrivalTimerDelegate(StageInfo iStageInfo, string iTimer);


        /// <summary>
        /// The coroutine loops with no exit, so polling lasts as long as this component runs.
        /// </summary>
        public void Start () {
                StartCoroutine(CheckStageArrivingTimer());
        }

        public string GetJSONString() {
                Dictionary<string, object> allStageStatesJSON = new Dictionary<string, object>();
                Dictionary<string, object> allStageConstructionStartTimesJSON = new Dictionary<string, object>();
                foreach (StageID stageID in allStageInfo.Keys) {
                        // stageID+"" gives the enum name, such as "Office", and the state is
                        // stored as its int so Initialize can cast it back.
                        allStageStatesJSON[stageID+""] = (int)allStageInfo[stageID].stageState;
                        allStageConstructionStartTimesJSON[stageID+""] = allStageInfo[stageID].constructionStartTime;
                }

                Dictionary<string, object> stageInfoJSON = new Dictionary<string, object>() {
                        {"allStageState", allStageStatesJSON},
                        {"allStageConstructionStartTime", allStageConstructionStartTimesJSON},
                };
                return Json.Serialize(stageInfoJSON);
        }

        public void Initialize(string iJSONString) {
                // If the text is not a JSON object, the cast yields null, both maps stay empty and
                // every stage loads with its defaults.
                Dictionary<string, object> stageInfoJSON = Json.Deserialize(iJSONString) as Dictionary<string, object>;

                Dictionary<string, int> savedStageStates = new Dictionary<string, int>();
                if (stageInfoJSON != null && stageInfoJSON.ContainsKey("allStageState")) {
                        savedStageStates = GHTool.ConvertToIntDictionary(stageInfoJSON["allStageState"] as Dictionary<string, object>);
                }

                Dictionary<string, DateTime> savedStageConstructionStartTimes = new Dictionary<string, DateTime>();
                if (stageInfoJSON != null && stageInfoJSON.ContainsKey("allStageConstructionStartTime")) {
                        savedStageConstructionStartTimes = GHTool.ConvertToTimeDictionary(stageInfoJSON["allStageConstructionStartTime"] as Dictionary<string, object>);
                }

                LoadAllStageInfo(savedStageStates, savedStageConstructionStartTimes);
        }

        private void LoadAllStageInfo(Dictionary<string, int> iSavedStageStates, Dictionary<string, DateTime> iSavedStageConstructionStartTimes) {
                string fileName = "Documents/StageInfo";
                TextAsset dataFileText = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
                if (dataFileText == null) {
                        Debug.LogError("Can't load StageInfo.txt");
                        return;
                }

                string fileString = dataFileText.text;
                string[] rows = fileString.Split('\n');
                // Starts at 1 to skip the header row.
                for (int i = 1; i < rows.Length; i ++) {
                        string row = rows[i];
                        // Blank rows are skipped, including the empty one after a trailing
                        // newline.
                        if (row.Trim() == string.Empty) {
                                continue;
                        }


                        string[] cols = GHTool.ParseRow(row);
                        // A repeated header row or a row with an empty first cell is skipped.
                        if (cols[0].Trim() == "StageID" || cols[0].Trim() == string.Empty) {
                                continue;
                        } else {
                                string stageIDString = cols[0].Trim();
                                object stageIDObject = GHTool.GetEnum(typeof(StageID), stageIDString);
                                // Rows whose ID names no StageID member are warned about and
                                // dropped.
                                if (stageIDObject == null) {
                                        Debug.LogWarning(stageIDString + " is not found in GHConst.StageID");
                                        continue;
                                }

                                StageID stageID = (StageID)stageIDObject;
                                float costCoins = (float)Convert.ToDouble(cols[2]);
                                float costSpeedUp = (float)Convert.ToDouble(cols[3]);
                                double constructionDurationDouble = Convert.ToDouble(cols[4]);
                                // The value is read as minutes, so "90" becomes one hour thirty.
                                TimeSpan constructionDuration = TimeSpan.FromMinutes(constructionDurationDouble);

                                string[] stageNamesPerLanguage = new string[GHConst.LANGUAGE_COUNT];
                                int firstLanguageIndex = 5;
                                stageNamesPerLanguage[0] = cols[1].Trim();
                                for (int j=1; j < GHConst.LANGUAGE_COUNT; j ++) {
                                        // Column index is j+4: with a LANGUAGE_COUNT of 3, j=1
                                        // reads column 5 and j=2 reads column 6, so each row needs
                                        // at least seven cells.
                                        stageNamesPerLanguage[j] = cols[j + firstLanguageIndex - 1].Trim();
                                }


                                // Locked is the default when the save holds no state for this ID.
                                StageState stageState = StageState.Locked;
                                if (iSavedStageStates.ContainsKey(stageID+"")) {
                                        stageState = (StageState)iSavedStageStates[stageID+""];
                                }

                                // Zero ticks, the minimum DateTime, stands for no recorded start.
                                DateTime constructionStartTime = new DateTime(0);
                                if (iSavedStageConstructionStartTimes.ContainsKey(stageID+"")) {
                                        constructionStartTime = iSavedStageConstructionStartTimes[stageID+""];
                                }


                                // Office is forced to Unlocked whatever the save says.
                                if (stageID == StageID.Office) {
                                        stageState = StageState.Unlocked;
                                }

                                StageInfo stageInfo = new StageInfo(stageID, stageState, costCoins, costSpeedUp, constructionStartTime,
                                                                    constructionDuration, stageNamesPerLanguage);

                                // Dictionary.Add throws if an ID repeats, whether within the file
                                // or on a second Initialize call.
                                allStageInfo.Add(stageInfo.stageID, stageInfo);

                                // Resumes the timer for stages saved while they were being built.
                                if (stageInfo.stageState == StageState.Constructing) {
                                        AddToArrivingStages(stageInfo);
                                }
                        }
                }

        }

        public void AddToArrivingStages(StageInfo stageInfo) {
                allArrivingStages.Add(stageInfo);
        }

        /// <summary>
        /// Returns null for StageID.None, with a warning, and for IDs that were never loaded, with
        /// an error.
        /// </summary>
        public StageInfo GetStageInfo(StageID iStageID) {
                if (allStageInfo.ContainsKey(iStageID)) {
                        return allStageInfo[iStageID];
                }
                if (iStageID == StageID.None) {
                        Debug.LogWarning("GameMode.GetStageInfo: StageID is NONE");
                        return null;
                }
                Debug.LogError("Cannot find stage:" + iStageID + " in allStageInfo.");
                return null;
        }

        public StageInfo[] GetStageList() {
                // The array follows the dictionary's enumeration order.
                StageInfo[] allStages = new StageInfo[allStageInfo.Count];
                allStageInfo.Values.CopyTo(allStages, 0);
                return allStages;
        }

        public bool BuyStage(StageID iStageID) {
                StageInfo stageInfo = GetStageInfo(iStageID);
                bool isStageBought = stageInfo.BuyStage();

                if (isStageBought) {
                        // Only a successful purchase puts the stage where the coroutine will time
                        // its arrival.
                        AddToArrivingStages(stageInfo);
                }

                return isStageBought;
        }

        public bool SpeedUpStage(StageID iStageID) {
                StageInfo stageInfo = GetStageInfo(iStageID);
                bool isSpedUp = stageInfo.UnlockStageWithSpeedUp();

                // The delegate fires here only when the speed-up left the stage Unlocked. The
                // stage stays in allArrivingStages until the next poll, which removes it through
                // the Unlocked check.
                if (isSpedUp && stageInfo.stageState == StageState.Unlocked) {
                        if (doneArrivingStageDelegate != null) {
                                doneArrivingStageDelegate(stageInfo);
                        }
                }

                return isSpedUp;
        }

        private IEnumerator CheckStageArrivingTimer() {

                while (true) {
                        CheckArrivalStatus();

                        // The one-second wait sets how late a finished stage can be noticed and
                        // how often the HUD countdown refreshes.
                        yield return new WaitForSeconds(1.0f);
                }
        }

        private void CheckArrivalStatus() { //Called by CheckStageArrivingTimer() periodically
                // The count is taken once, and the i < Count check keeps indexing in range after
                // removals. Removing shifts later entries down. For [A, B] with A done, A is
                // removed, B moves to index 0, the loop ends at i=1, and B is checked on the next
                // tick.
                int allArrivingStagesCount = allArrivingStages.Count;
                for (int i = 0; i < allArrivingStagesCount; i++) {
                        if (i < allArrivingStages.Count) {
                                StageInfo stageInfo = allArrivingStages[i];

                                // Besides expired timers, this also catches stages already set to
                                // Unlocked, such as after SpeedUpStage.
                                if (stageInfo.IsDoneArriving() || stageInfo.stageState == StageState.Unlocked) {
                                        stageInfo.UnlockAfterConstruction();
                                        allArrivingStages.Remove(stageInfo);
                                        if (doneArrivingStageDelegate != null) {
                                                doneArrivingStageDelegate(stageInfo);
                                        }
                                } else {
                                        // The remaining time is formatted into text and pushed
                                        // straight to the main menu icon for this stage.
                                        string timer = GHTool.ShowTimeSpan(stageInfo.GetArrivingTimeLeft());
                                        HUD.instance.mainMenu.UpdateStageMenuIconTimer(stageInfo.stageID, timer);
                                }
                        }
                }
        }
}
