/*
 * Holds one skill's data as eleven public fields and offers three ways to fill them: copying from
 * another SkillClass instance, or loading one hard-coded row, chosen by index, from an
 * active-skill table or a leader-skill table. Nothing inside the class reads the fields, so what
 * each value means depends on the code that uses the object. The fill methods overwrite fields in
 * place and keep no other state, so the last method called decides what the object holds. An index
 * with no matching case leaves every field as it was before the call.
 */
using UnityEngine;

/// <summary>
/// 2013.3.7
/// - skill data 정의.
/// </summary>
public class SkillClass {
	/// <summary>
	/// Identifier of the skill; in the hard-coded tables it equals nIndex + 1 for active skills (1
	/// to 22) and nIndex + 61 for leader skills (61 to 69), so the two tables never share an ID.
	/// </summary>
	public int 		m_nSkillID;
	/// <summary>
	/// Several rows share the same value, such as 30000 for active indices 0 and 1 and 50005 for
	/// active indices 3 and 5, so this does not identify a row; m_nSkillID does.
	/// </summary>
	public int 		m_nSkillNameSQ;
	/// <summary>
	/// Group tag; every active-skill row sets "AS" and every leader-skill row sets "LS".
	/// </summary>
	public string 	m_sSkillGroup;
	/// <summary>
	/// Every active row sets 6 and every leader row sets 0.
	/// </summary>
	public int 		m_nMaxSkillLv;
	/// <summary>
	/// Every active row sets "TD" and every leader row sets "N".
	/// </summary>
	public string 	m_sSkillLvUpReward;
	/// <summary>
	/// Every active row sets 4; leader rows set 0 except index 1, which sets 2.
	/// </summary>
	public int 		m_nSkillTurn;
	/// <summary>
	/// Table values run from 0 (active index 13 only) up to 5000 (active index 17).
	/// </summary>
	public int 		m_nSkillEffectValue;
	/// <summary>
	/// Table values run from 0 to 4.
	/// </summary>
	public int 		m_nSkillContinueTurn;
	/// <summary>
	/// Also shared between rows, e.g. 40005 for active indices 2, 3 and 5, and 40018 for active
	/// indices 17 and 20.
	/// </summary>
	public int 		m_nSkillContentsSQ;
	/// <summary>
	/// Values used in the tables are 0, 2, 10, 101, 103, 301, 302 and 305; some row pairs match in
	/// every other field except the ID and differ only here, such as active indices 0 and 1.
	/// </summary>
	public int 		m_nSkillCalculateOption;
	/// <summary>
	/// Type code string; each code covers one or two consecutive rows, e.g. "AT01" for active
	/// indices 0 and 1 and "LS04" for leader indices 3 and 4.
	/// </summary>
	public string 	m_sSkillType;

	/// <summary>
	/// Leaves every int at 0 and every string at null until SetSkill, TestSkill or TestLeaderSkill
	/// runs, so code reading the strings right after construction must expect null.
	/// </summary>
	public SkillClass() {
	}

	/// <summary>
	/// 스킬 정보를 나타낸다.
	/// </summary>
	/// <param name="skill">SkillClass 를 매개변수로 사용한다. </param>
	public void SetSkill( SkillClass skill ) {
		// Copies field by field in declaration order; a null argument throws
		// NullReferenceException before any field changes. Strings are shared references, which is
		// harmless because .NET strings are immutable. A field added to the class must also be
		// added here, or copies will keep their old value for it.
		m_nSkillID 				= skill.m_nSkillID;
		m_nSkillNameSQ 			= skill.m_nSkillNameSQ;
		m_sSkillGroup 			= skill.m_sSkillGroup;
		m_nMaxSkillLv 			= skill.m_nMaxSkillLv;
		m_sSkillLvUpReward 		= skill.m_sSkillLvUpReward;
		m_nSkillTurn 			= skill.m_nSkillTurn;
		m_nSkillEffectValue 	= skill.m_nSkillEffectValue;
		m_nSkillContinueTurn 	= skill.m_nSkillContinueTurn;
		m_nSkillContentsSQ 		= skill.m_nSkillContentsSQ;
		m_nSkillCalculateOption = skill.m_nSkillCalculateOption;
		m_sSkillType 			= skill.m_sSkillType;
	}

	/// <summary>
	/// Loads row nIndex of the active-skill table into this object; valid indices are 0 to 21, and
	/// any other value, negative ones included, matches no case and leaves the object unchanged.
	/// Example: TestSkill(2) sets ID 3, effect value 100, continue turn 3, contents 40005 and type
	/// "AT02".
	/// </summary>
	public void TestSkill( int nIndex ) {
		// There is no default branch, so an out-of-range index raises no error and gives no return
		// value; the caller sees only that the fields did not change.
		switch( nIndex ) {
		case 0:
			m_nSkillID 				= 1;
			m_nSkillNameSQ 			= 30000;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 200;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40000;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AT01";
			break;
		case 1:
			m_nSkillID 				= 2;
			m_nSkillNameSQ 			= 30000;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 200;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40000;
			m_nSkillCalculateOption = 101;
			m_sSkillType 			= "AT01";
			break;
		case 2:
			m_nSkillID 				= 3;
			m_nSkillNameSQ 			= 30034;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40005;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AT02";
			break;
		case 3:
			m_nSkillID 				= 4;
			m_nSkillNameSQ 			= 50005;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40005;
			m_nSkillCalculateOption = 101;
			m_sSkillType 			= "AT02";
			break;
		case 4:
			m_nSkillID 				= 5;
			m_nSkillNameSQ 			= 50004;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40004;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AT03";
			break;
		case 5:
			m_nSkillID 				= 6;
			m_nSkillNameSQ 			= 50005;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40005;
			m_nSkillCalculateOption = 101;
			m_sSkillType 			= "AT03";
			break;
		case 6:
			m_nSkillID 				= 7;
			m_nSkillNameSQ 			= 50007;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40007;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AT04";
			break;
		case 7:
			m_nSkillID 				= 8;
			m_nSkillNameSQ 			= 50008;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 4;
			m_nSkillContentsSQ 		= 40008;
			m_nSkillCalculateOption = 101;
			m_sSkillType 			= "AT04";
			break;
		case 8:
			m_nSkillID 				= 9;
			m_nSkillNameSQ 			= 50009;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 2;
			m_nSkillContentsSQ 		= 40009;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AR01";
			break;
		case 9:
			m_nSkillID 				= 10;
			m_nSkillNameSQ 			= 50010;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 4;
			m_nSkillContentsSQ 		= 40010;
			m_nSkillCalculateOption = 103;
			m_sSkillType 			= "AR01";
			break;
		case 10:
			m_nSkillID 				= 11;
			m_nSkillNameSQ 			= 50011;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40011;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AR02";
			break;
		case 11:
			m_nSkillID 				= 12;
			m_nSkillNameSQ 			= 30045;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40015;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC01";
			break;
		case 12:
			m_nSkillID 				= 13;
			m_nSkillNameSQ 			= 50013;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40013;
			m_nSkillCalculateOption = 301;
			m_sSkillType 			= "AC01";
			break;
		// The only active row whose effect value is 0; the next row, with the same type "AC02",
		// sets 2 and calculate option 2.
		case 13:
			m_nSkillID 				= 14;
			m_nSkillNameSQ 			= 30002;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 0;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40021;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC02";
			break;
		case 14:
			m_nSkillID 				= 15;
			m_nSkillNameSQ 			= 50015;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 2;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40015;
			m_nSkillCalculateOption = 2;
			m_sSkillType 			= "AC02";
			break;
		case 15:
			m_nSkillID 				= 16;
			m_nSkillNameSQ 			= 50016;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40016;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC03";
			break;
		case 16:
			m_nSkillID 				= 17;
			m_nSkillNameSQ 			= 50017;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40017;
			m_nSkillCalculateOption = 302;
			m_sSkillType 			= "AC03";
			break;
		// Largest effect value in either table (5000), paired with a continue turn of 4.
		case 17:
			m_nSkillID 				= 18;
			m_nSkillNameSQ 			= 50018;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 5000;
			m_nSkillContinueTurn 	= 4;
			m_nSkillContentsSQ 		= 40018;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC04";
			break;
		case 18:
			m_nSkillID 				= 19;
			m_nSkillNameSQ 			= 50019;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40019;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC05";
			break;
		case 19:
			m_nSkillID 				= 20;
			m_nSkillNameSQ 			= 50020;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 3;
			m_nSkillContentsSQ 		= 40020;
			m_nSkillCalculateOption = 301;
			m_sSkillType 			= "AC05";
			break;
		case 20:
			m_nSkillID 				= 21;
			m_nSkillNameSQ 			= 30048;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 8;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40018;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "AC06";
			break;
		case 21:
			m_nSkillID 				= 22;
			m_nSkillNameSQ 			= 50022;
			m_sSkillGroup 			= "AS";
			m_nMaxSkillLv 			= 6;
			m_sSkillLvUpReward 		= "TD";
			m_nSkillTurn 			= 4;
			m_nSkillEffectValue 	= 8;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 40022;
			m_nSkillCalculateOption = 305;
			m_sSkillType 			= "AC06";
			break;
		}
	}


	/// <summary>
	/// Loads row nIndex of the leader-skill table; valid indices are 0 to 8, and other values leave
	/// the object unchanged. It writes the same eleven fields as TestSkill, so calling one after
	/// the other fully replaces the earlier row with no leftovers. Example: TestLeaderSkill(3) sets
	/// ID 64, effect value 1000, contents 60008 and type "LS04".
	/// </summary>
	public void TestLeaderSkill( int nIndex ) {
		switch( nIndex ) {
		case 0:
			m_nSkillID 				= 61;
			m_nSkillNameSQ 			= 50000;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 60000;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS01";
			break;
		// The only leader row with a nonzero skill turn (2) and the only row in either table with
		// calculate option 10.
		case 1:
			m_nSkillID 				= 62;
			m_nSkillNameSQ 			= 50007;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 2;
			m_nSkillEffectValue 	= 200;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 60007;
			m_nSkillCalculateOption = 10;
			m_sSkillType 			= "LS02";
			break;
		case 2:
			m_nSkillID 				= 63;
			m_nSkillNameSQ 			= 60003;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 70003;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS03";
			break;
		case 3:
			m_nSkillID 				= 64;
			m_nSkillNameSQ 			= 50008;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 1000;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 60008;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS04";
			break;
		case 4:
			m_nSkillID 				= 65;
			m_nSkillNameSQ 			= 60005;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 70005;
			m_nSkillCalculateOption = 103;
			m_sSkillType 			= "LS04";
			break;
		case 5:
			m_nSkillID 				= 66;
			m_nSkillNameSQ 			= 50011;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 60011;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS05";
			break;
		case 6:
			m_nSkillID 				= 67;
			m_nSkillNameSQ 			= 60007;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 70007;
			m_nSkillCalculateOption = 101;
			m_sSkillType 			= "LS05";
			break;
		case 7:
			m_nSkillID 				= 68;
			m_nSkillNameSQ 			= 60008;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 100;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 70008;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS06";
			break;
				// Last leader row; its effect value of 3 is the smallest among leader rows, and
				// any index above 8 falls through the switch untouched.
				case 8:
			m_nSkillID 				= 69;
			m_nSkillNameSQ 			= 50013;
			m_sSkillGroup 			= "LS";
			m_nMaxSkillLv 			= 0;
			m_sSkillLvUpReward 		= "N";
			m_nSkillTurn 			= 0;
			m_nSkillEffectValue 	= 3;
			m_nSkillContinueTurn 	= 0;
			m_nSkillContentsSQ 		= 60013;
			m_nSkillCalculateOption = 0;
			m_sSkillType 			= "LS07";
			break;
		}
	}

}
