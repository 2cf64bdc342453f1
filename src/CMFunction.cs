/*
 * Static string helpers: digit grouping, a Korean final-consonant check for choosing particles, an
 * MD5 hex digest, tendency-code localisation through CMData, empty-tolerant number parsing, and
 * removal of bracketed colour tags.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

public static class CMFunction
{
	// fix1 : 정수에 ,달아주기
	public static string UsrNumericCheck(this string strInputData)
	{
		// Inserts a comma at each spot that follows a digit and precedes whole groups of three
		// digits, e.g. "1234567" becomes "1,234,567".
		Regex r2 = new Regex(@"(?<=[0-9])(?=([0-9][0-9][0-9])+(?![0-9]))");
		string temp = r2.Replace(strInputData, ",");
			
		return temp;
	}
		
	// fix : 종성이 있는지 없는지 테스트 후 해당 parameter에 넣어준 text값 return해준다.
	// 종성이 없으면 attachtxt_isjonsung_true, 종성이 있거나 한글이 아니면 attachtxt_isjonsung_false 를 return
	public static string IsHangul_Jongsung(string data, string attachtxt_isjonsung_true , string attachtxt_isjonsung_false)
	{
		int[] JaumMoum = new int [] { 12593, 12594, 12596, 12599, 12600, 12601, 12609, 12610, 12611, 12613,
				      12614, 12615, 12616, 12617, 12618, 12619, 12620, 12621, 12622 };
		int[] Moum = new int [] { 12623, 12624, 12625, 12626, 12627, 12628, 12629, 12630, 12631, 12632, 12633,
				  12634, 12635, 12636, 12637, 12638, 12639, 12640, 12641, 12642, 12643 };
		int[] Jongsung = {0, 12593, 12594, 12595, 12596, 12597, 12598, 12599, 12601, 12602, 12603, 12604,
			  12605, 12606, 12607, 12608, 12609, 12610, 12612, 12613, 12614, 12615, 12616,
			  12618, 12619, 12620, 12621, 12622 };
			  
		int code, cho, jung;
		// Only the last character is tested, so data must be non-empty.
		int h = data[data.Length-1];
	
		if ((h >= 44032) && (h <= 55203))//한글이면 
		{
			// Unicode orders precomposed Hangul syllables from 44032 by initial, then 21 medials,
			// then 28 finals, so code % 28 is the final index; e.g. 가 (44032) gives 0 and 각
			// (44033) gives 1.
			code = h - 44032;
			cho = code / (21 * 28);
			code = code % (21 * 28);
			jung = code / 28;
			code = code % 28;
			
			//종성이 없는경우
			if(code == 0)
			{
				return attachtxt_isjonsung_true;
			}
		}
		return attachtxt_isjonsung_false;
	}
	
	public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
           
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
        	// Each of the 16 hash bytes becomes two lowercase hex digits, with padding that keeps
        	// a byte such as 0x0a as "0a", so the result is 32 characters.
        	hashString += Convert.ToString(hashBytes[i],16).PadLeft(2,'0');
		}
		 //the rest of the code is just for the visual output.
        return hashString.PadLeft(32, '0');
   }
   
   // fix : 전성향타입한글처리
   public static string TendencyType_HangleChange(string type)
   {
		// The cases match the values of the CM_TendencyType_* constants in CMDefineData; any other
		// code returns an error text instead of throwing.
		switch( type )
		{
			case "ATK":
				return CMData.instance.GetText(90078); //최대공격력;	
			case "HP":
				return CMData.instance.GetText(90079); //최대HP;	
			case "REC":
				return CMData.instance.GetText(90080); //회복성능향상;	
			case "SRC":
				return CMData.instance.GetText(90081); //스킬회복성능향상;	
			case "EX":
				return CMData.instance.GetText(90082); //특수					
		}
		return "TendencyType_HangleChange Error -> type : " + type;
   }
   
   // fix : json string to int
   public static int GetJsonStringToInt(this string strValue)
   {
		int intValue = 0;
		
		// Only the empty string maps to 0; any other text goes to int.Parse, which throws when it
		// is not an integer.
		if(strValue != string.Empty)
			intValue = int.Parse(strValue);
		
		return intValue;
   }
   
   public static long GetJsonStringToLong(this string strValue)
   {
		long longValue = 0;
		
		if(strValue != string.Empty)
		{
			longValue = long.Parse(strValue);
		}
		
		return longValue;
   }
   
   public static void FileLog(string DataName, string data)
   {
   }

   // fix [color:ff0c0c]test[-] -> test 로 바꿔주는것
   public static string RemoveColorKey_InString(string instr)
   {
		string outstr = string.Empty;
		bool iswrite = true;
		for(int i=0;i<instr.Length;i++)
		{
			// Writing turns off at each '[' and back on at the character after a ']', so
			// "[ff0c0c]test[-]" yields "test".
			if(i>0 && instr[i-1] == ']')
			{
				iswrite = true;
			}
			if(instr[i] == '[')
			{
				iswrite = false;
			}
			if(iswrite == true)
			{
				outstr = outstr + instr[i];
			}
		}
		
		return outstr;
   }
}
