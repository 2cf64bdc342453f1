using UnityEngine;

/*
* CM64 의 기본 함수를 사용하기 위한 환경을 셋팅해주기 위한 선언부이다.
*/

/*
	CM64 폴더 규칙
*/
	//>1) CMDefineData : define, 전역변수 지정
	//>2) CMFunction : 일반 함수들
	//>3) CMData : 데이터 관리(singleton) ( LocalStorage로 부터 읽어오기 기능 포함 )
	//>4) CMNetwork : 네트워크 함수 구현
	//>5) CMStore : 불린 스토어 완벽 구현으로 인한 구매 가능 상태 : 모델 ( 리스트에 대한 loading, 불린 스토어 dll 연동, 서버로 구매 데이터 보내기 )
	//>6) CMDataModel : attribute 저장용 객체 : 모델
	
public static class CMDefineData {

    #region "Base Define"
	
	/// <summary>
	/// Numeric values identify the store and are kept fixed, so keep existing numbers when adding
	/// entries.
	/// </summary>
	public enum IAP_STATE
	{
		IAP_GOOGLE = 0,				//구글 인앱
		IAP_TSTORE = 1,				//SKT 인앱
		IAP_OLLEHKT = 2,				//Olleh 인앱
		IAP_SAMSUNGAPPS = 3,			//Samsungapps 인앱
		IAP_APPSTORE = 4,				//Applestore 인앱
		CHA91	= 5,				//91 마켓
		DCN		= 6,				//디캔
		UC		= 7,				//UC 
		BAIDU	= 8,					//Baidu 
		NAVER	= 9,
	}
	
	public enum OS_TYPE
	{
		GOOGLE	= 0,
		APPLE	= 1,
	}
	
	public static string CM_Language = "CHA";
	public static int CM_SYSTEM_ERROR_NUM = 0;
	public static OS_TYPE OsType = OS_TYPE.GOOGLE;
	public static IAP_STATE IapState = IAP_STATE.IAP_GOOGLE;
	
	public static string CM_FONT = "fonts/NotoSansCJK-Regular";
	
	public static float CM_PageAniSpeed = 0.1f;
	
	// part : 정렬
	public static int CM_SortType = 0;					// 정렬타입
	/// <summary>
	/// Upper bound for CM_SortType when cycling sort orders.
	/// </summary>
	public static int CM_SortType_MaxNum = 4;			// 최대정렬 수
	
	// part : 전성향 타입
	public static string CM_TendencyType_ATK = "ATK";	// 최대공격력
	/// <summary>
	/// These codes must match the cases in CMFunction.TendencyType_HangleChange or the lookup
	/// returns its error text.
	/// </summary>
	public static string CM_TendencyType_HP = "HP";	// 최대HP
	public static string CM_TendencyType_REC = "REC";	// 회복성능향상
	public static string CM_TendencyType_SRC = "SRC";	// 스킬회복성능향상
	public static string CM_TendencyType_EX = "EX";	// 특수
	
	// part : 우편놈
	public static int CM_HONORGACHALIMIT = 100;
	
	// part : 오퍼 튜토
	public static string OPT_Menu_tuto = string.Empty;
	public static string OPT_Game_tuto = string.Empty;
	
	/// <summary>
	/// Maximum character counts for the user code and nickname inputs.
	/// </summary>
	public static int CM_MAXCHAR_USERCODE = 9;
	public static int CM_MAXCHAR_NICKNAME = 8;

	#endregion "Base Define"
}
