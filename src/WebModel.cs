/*
 * Sends the game's server requests. Each public request method builds a URL from GetBaseURL plus a
 * resource path, optionally with a Hashtable body, and hands it to OpenGHURL, whose overloads all
 * lead into the OpenGHURLEnum coroutine. That coroutine appends query parameters, adds JSON, token
 * and method-override headers, waits for the WWW response and parses it as a JSON object. A
 * transport error, an empty or unparsable body, or an "_error" object in the reply goes to the
 * failed handler; anything else goes to the success handler. In both cases the caller's sender
 * object is passed back unchanged, so one handler can tell requests apart.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class WebModel : MonoBehaviour {

	public static string link_param_device_type = "d=";
	public static string link_param_version = "v=";
	public static string link_param_force_refresh = "r=";
	
	/// <summary>
	/// Set in Awake, so instance stays null until a WebModel component has awoken; if several
	/// awake, the last one wins.
	/// </summary>
	private static WebModel sharedInstance;
	
	public delegate void ConnectionSuccessfulDelegate(Dictionary<string,object> iResult,System.Object iSenderID);
	public ConnectionSuccessfulDelegate connectionSuccessfulDelegate;
	
	public delegate void ConnectionFailedDelegate(string iErrorCode, string iErrorMessage, Dictionary<string,object> iResult, System.Object iSenderID);
	public ConnectionFailedDelegate connectionFailedDelegate;
	
	public static String ERROR_CODE_UNKNOWN = "unknown";
	public static String ERROR_CODE_NEED_TO_UPDATE = "need_update";
	/// <summary>
	/// Compared against errorCode, which comes either from the reply's "_error" http_code or from
	/// the WWW error text; "need_update" takes its own branch in OpenGHURLEnum.
	/// </summary>
	public static String ERROR_CODE_REWARDS_CLAIMED = "400";
	//json fields
	
	public static System.Text.UTF8Encoding webEncode = new UTF8Encoding();
	
	/// <summary>
	/// If a reply carries this key, an otherwise successful HTTP response is treated as a failure.
	/// </summary>
	public static String field_error_response = "_error";
	public static String field_http_code = "http_code";
	public static String field_error_message = "message";
	
	/// <summary>
	/// Keys of the body that the three VerifyReceipt methods send.
	/// </summary>
	public static String field_receipt = "receipt";
	public static String field_product_id = "product_id";
	public static String field_verification_result = "verification_result";
	public static String field_user_id = "user_id";
	public static String field_data = "data";
	public static String field_signature = "signature";
	public static String field_testing = "testing";
	
	public static String field_ads_type = "ad_type";
	public static String field_reward_type = "reward_type";
	public static String field_coins = "coins";
	public static String field_diamonds = "diamonds";
	public static String field_device_id = "device_id";

	//constructor
	public WebModel(){
	}
	
	public static WebModel instance {
		get {
			return sharedInstance;
		}
	}
	
	void Awake(){
		sharedInstance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void SyncPlayerModel(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                            System.Object iSenderID){
		// Without a stored token, the player resource is created with POST from the hashtable
		// built with true; with a token, it is updated with PUT from the false variant.
		if (String.IsNullOrEmpty(GameModel.instance.playerModel.playerInfo.evtaZoToken) ||
		    GameModel.instance.playerModel.playerInfo.evtaZoToken.Length<1){
			string url = GetBaseURL()+"resources/player";
			
			Hashtable requestData = GameModel.instance.playerModel.GetSyncPlayerInfoHashTable(true);
			
			this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
			               ConnectionType.POST,iSenderID);
		}
		else{
			string url = GetBaseURL()+"resources/player";
			
			Hashtable requestData = GameModel.instance.playerModel.GetSyncPlayerInfoHashTable(false);
			
			this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
			               ConnectionType.PUT, iSenderID);
		}
	}
	
	public void UpdateDailyFreebieCounts(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                     System.Object iSenderID){
		string url = GetBaseURL()+"resources/daily_reward_count";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, null,
		               ConnectionType.GET, iSenderID);
	}
	
	public void RequestReward(String iEvtaZoRewardType, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                          System.Object iSenderID){
		
		Hashtable requestData = new Hashtable();
		requestData["reward_type"] = iEvtaZoRewardType;
		// Each claim asks for exactly one unit of the given reward type.
		requestData["claim_amount"] = 1;

		string url = GetBaseURL()+"actions/reward/collect_daily";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
		               ConnectionType.POST, iSenderID);
	}
	
	public void SyncServerVars(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler){
	
		string url = GetBaseURL()+"resources/server_vars";
		
		this.OpenGHURL(iConnectionSuccessfulHandler,iConnectionFailedHandler, url, null,
		               ConnectionType.GET, null);
	}
	
	public void LogCustomerService(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler){
		
		string url = GetBaseURL()+"actions/request_support";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, null,
		               ConnectionType.GET, null);
	}
	
	
	public void SendNewAdvertisingID(string iNewID, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                 System.Object iSenderID){
		
		Hashtable requestData = new Hashtable();
		requestData["id"] = iNewID;

		string url = GetBaseURL()+"advertising_id";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
		               ConnectionType.POST, iSenderID);
	}
	
	
	public void GetUnreadNotifications(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, 
	                                   ConnectionFailedDelegate iConnectionFailedHandler){
		
		string url = GetBaseURL()+"resources/unread_messages";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, null,
		               ConnectionType.GET, null);
	}
	
	
	
	/// <summary>
	/// Returns false and opens a reconnect confirmation when the game model reports no server
	/// connection; callers should stop their action on false.
	/// </summary>
	public bool CheckAndPromptNeedToConnectToGHServer(){
		
		bool isConnected = true;
		if (GameModel.instance.isConnectedToGHServer == false){
			isConnected = false;
			
			HUD.instance.panelModel.CreateConfirmationPanel(CheckAndPromptNeedToConnectToGHServerYesHandler, null, null,
			                                                "Connection Failed","Would you like to reconnect?");
		}
		
		return isConnected;
	}
	
	private void CheckAndPromptNeedToConnectToGHServerYesHandler(PanelScript iPanelScript){
		// Choosing Yes retries both the player sync and the server time offset sync.
		GameModel.instance.playerModel.SyncPlayerModel(true);	
		GameModel.instance.SyncServerTimeOffset();
	}
	
	private string GetUrlParamString(){
		return GetUrlParamString(false);
	}
	
	/// <summary>
	/// Builds a query such as "?d=&lt;device type&gt;&amp;v=&lt;app
	/// version&gt;&amp;t=normal&amp;r=false&amp;dummy=&lt;Time.time&gt;". Device type, version and
	/// the refresh flag are lowercased, and "t" becomes ratedr when GameModel.isRatedR is set. The
	/// dummy value follows play time, so requests made at different moments get different URLs.
	/// </summary>
	private string GetUrlParamString(bool iNeedToForceRefresh){
		string ratedRValue = "t=normal";
		
		if (GameModel.isRatedR)
		{
    		ratedRValue = "t=ratedr";
		}
		return "?"+link_param_device_type+GameModel.deviceType.ToString().ToLower()
			+"&"+link_param_version+GameModel.appVersion.ToLower()
				+"&"+ratedRValue 
		    +"&"+link_param_force_refresh+iNeedToForceRefresh.ToString().ToLower()
				+"&dummy="+Time.time;
	}
	
	public void GetServerTime(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler){
		string url = GetBaseURL()+"resources/server_time";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, null,
		               ConnectionType.GET, null);
		
		
	}
	
	/// <summary>
	/// The three VerifyReceipt variants send the same six fields and differ only in the final path
	/// segment.
	/// </summary>
	public void VerifyReceiptIOS(string iRecipt, string iProductID, string iUserID, string iData, string iSignature, int iTesting,
	                             ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                             System.Object iSenderID)
	{
		
		Hashtable requestData = new Hashtable();
		requestData[field_receipt] = iRecipt;
		requestData[field_product_id] = iProductID;
		requestData[field_user_id] = iUserID;
		requestData[field_data] = iData;
		requestData[field_signature] = iSignature;
		requestData[field_testing] = iTesting;
		
		string url = GetBaseURL()+"actions/iap_verify/ios";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
		               ConnectionType.POST, iSenderID);
	}
	
	public void VerifyReceiptAndroid(string iRecipt, string iProductID, string iUserID, string iData, string iSignature, int iTesting,
	                                 ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                 System.Object iSenderID)
	{
		
		Hashtable requestData = new Hashtable();
		requestData[field_receipt] = iRecipt;
		requestData[field_product_id] = iProductID;
		requestData[field_user_id] = iUserID;
		requestData[field_data] = iData;
		requestData[field_signature] = iSignature;
		requestData[field_testing] = iTesting;
		
		string url = GetBaseURL()+"actions/iap_verify/android";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
		               ConnectionType.POST, iSenderID);
	}
	public void VerifyReceiptAmazon(string iRecipt, string iProductID, string iUserID, string iData, string iSignature, int iTesting,
	                                ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                System.Object iSenderID)
	{
		
		Hashtable requestData = new Hashtable();
		requestData[field_receipt] = iRecipt;
		requestData[field_product_id] = iProductID;
		requestData[field_user_id] = iUserID;
		requestData[field_data] = iData;
		requestData[field_signature] = iSignature;
		requestData[field_testing] = iTesting;
		
		string url = GetBaseURL()+"actions/iap_verify/amazon";
		
		this.OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler, url, requestData,
		               ConnectionType.POST, iSenderID);
	}
	/// <summary>
	/// Uses the GAME_SERVER_URL environment variable when it is non-empty, trimming trailing
	/// slashes and adding exactly one, so paths like "resources/player" join cleanly; otherwise the
	/// built-in address is used.
	/// </summary>
	public static string GetBaseURL(){
		string url = "https://api.game-server.example/";
		// GAME_SERVER_URL (see README) points the game at the server stand-in.
		if (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"))){
			url = Environment.GetEnvironmentVariable("GAME_SERVER_URL").TrimEnd('/') + "/";
		}
		
		return url;
	}
	
	/// <summary>
	/// Default route: URL parameters are appended and r=false is sent.
	/// </summary>
	private void OpenGHURL(ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                       string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		OpenGHURL(true, false, iConnectionSuccessfulHandler, iConnectionFailedHandler, iURL, iRequestData, iConnectionType, iSenderID);
	}
	
	
	/// <summary>
	/// Same as the default route, but the caller chooses the force-refresh flag.
	/// </summary>
	private void OpenGHURL(bool iForceRefresh, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                       string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		OpenGHURL(true, iForceRefresh, iConnectionSuccessfulHandler, iConnectionFailedHandler, iURL, iRequestData, iConnectionType, iSenderID);
	}
	
	private void OpenGHURL(bool iAppendUrlParam, bool iForceRefresh, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                       string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		StartCoroutine(OpenGHURLEnum(iAppendUrlParam, iForceRefresh, iConnectionSuccessfulHandler, iConnectionFailedHandler,
		                             iURL, iRequestData, iConnectionType, iSenderID));
	}
	
	private void OpenGHURL_Delayed(float iDelay, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                               string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		StartCoroutine(DelayOpenGHURL(iDelay, iConnectionSuccessfulHandler, iConnectionFailedHandler,
		                              iURL, iRequestData, iConnectionType, iSenderID));
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled game time, so the delay stretches or pauses with Time.timeScale
	/// before the request goes out through the default route.
	/// </summary>
	private IEnumerator DelayOpenGHURL(float iDelay, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                   string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		yield return new WaitForSeconds(iDelay);
		
		OpenGHURL(iConnectionSuccessfulHandler, iConnectionFailedHandler,
		          iURL, iRequestData, iConnectionType, iSenderID);
	}
	
	private IEnumerator OpenGHURLEnum(bool iAppendUrlParam, bool iNeedToForceRefresh, ConnectionSuccessfulDelegate iConnectionSuccessfulHandler, ConnectionFailedDelegate iConnectionFailedHandler,
	                                  string iURL, Hashtable iRequestData, ConnectionType iConnectionType, System.Object iSenderID){
		
		string newURL = iURL;
		if (iAppendUrlParam){
			newURL += GetUrlParamString(iNeedToForceRefresh);
		}
		bool connectionFailed = false;
		string errorMessage = "No Error Message";
		string errorCode = ERROR_CODE_UNKNOWN;
		Dictionary<string,object> responseData = null;
		
		// Headers are the JSON content type, an optional token, the intended verb in
		// X-HTTP-Method-Override, and an Accept type that embeds the app version.
		Hashtable headers = new Hashtable();
		headers.Add("Content-Type", "application/json");
		
		string auth_token =  String.Empty;
		
		if (GameModel.instance.playerModel != null &&  GameModel.instance.playerModel.playerInfo != null )
		{
    		 auth_token =  GameModel.instance.playerModel.playerInfo.evtaZoToken;
	
		}
		// A token is sent only when it is longer than one character; a null or one-character token
		// leaves the request without Authorization.
		if (auth_token != null && auth_token.Length>1){
			headers.Add("Authorization", "token "+ auth_token );
		}
		
		string entranceVersion = "application/vnd.evtazo.battlerun-v" + GameModel.appVersion + "+json";
		
		headers.Add("X-HTTP-Method-Override", iConnectionType.ToString() );
		headers.Add("Accept", entranceVersion );
		string JSONdata = String.Empty;

		if (iRequestData != null){
			JSONdata = MiniJSON.Json.Serialize(iRequestData);
		}
		
		// With no request data, a one-byte body is used. Because a body is always passed, WWW
		// sends every request, GET and PUT included, as POST, and the override header carries the
		// intended verb.
		byte[] rawData = new byte[1];
		
		if (iRequestData != null){
			rawData = webEncode.GetBytes(JSONdata);
		}
		WWW www = new WWW(newURL, rawData, headers);
		
		yield return www;
		if (www.error == null){
			if (GameModel.isTestMode){
				print(newURL+" returns:"+ www.text);
			}
			if (www.text == String.Empty){
				connectionFailed = true;
				errorMessage = "www.text is empty";
			}
			else {
				// The as-cast gives null when the top-level JSON is not an object, for example an
				// array, and that counts as a failure.
				responseData = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>; 
				if (responseData == null){
					connectionFailed = true;
					errorMessage = "www.text cannot be parsed";
				}
				else {
					connectionFailed = false;
				}
			}
			
		}
		else {
			print("Server Call Failed:"+www.error+"("+newURL+")");
			connectionFailed = true;
			errorCode = www.error;
			errorMessage = www.error;
		}
		
		//check if error response field exists
		if (!connectionFailed && responseData.ContainsKey(field_error_response)){
			Dictionary<string, object> errorResponse = responseData[field_error_response] as Dictionary<string, object>;
			errorCode = GHTool.GetStringFromDict(field_http_code, errorResponse);
			errorMessage = GHTool.GetStringFromDict(field_error_message, errorResponse);
			connectionFailed = true;
		}
		
		//connection failed
		if (connectionFailed == true){
			if (iConnectionFailedHandler != null){
				
				// For need_update the failed handler is not called; the latest_version value is
				// only logged.
				if (errorCode.Equals(ERROR_CODE_NEED_TO_UPDATE)){
					
					string latestVersion = GHTool.GetStringFromDict("latest_version", responseData);
					
					Debug.LogError("prompt to ask player to update game to:"+latestVersion);
				}
				else {
					// The result argument is null here, even when an "_error" reply was parsed.
					iConnectionFailedHandler(errorCode, errorMessage, null, iSenderID);
				}
			}
		}
		else{
			if (iConnectionSuccessfulHandler != null){
				iConnectionSuccessfulHandler(responseData, iSenderID);	
			}
		}
		// Runs after whichever handler was called returns, releasing the request on both paths.
		www.Dispose();
	}
	
	
}
