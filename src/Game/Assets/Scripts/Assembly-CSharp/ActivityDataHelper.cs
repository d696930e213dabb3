/*
 * Keeps activity rows and award rows in one static helper instance. The two Init methods fill it,
 * and the getters read it. A repeated activity id or award point makes Dictionary.Add throw
 * ArgumentException. A lookup by a missing id or point throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActivityDataHelper {

	List<ActivityData> activitys=new List<ActivityData>();
	Dictionary<int,ActivityData> activityId=new Dictionary<int,ActivityData>();
	Dictionary<int,ActivityData> award=new Dictionary<int,ActivityData>();

	static ActivityDataHelper helper=new ActivityDataHelper();
	public static void InitActivityXml(int id,int point,int taskCnt,int loop,string desc){
		ActivityData ad=new ActivityData();
		ad.activityId=id;
		ad.point=point;
		ad.taskCnt=taskCnt;
		ad.loop=loop;
		ad.desc=desc;
		helper.activitys.Add(ad);
		helper.activityId.Add(id,ad);
	}
	public static void InitActivityAwardXml(int point,string awardDesc,int topMoney,
		int topGold,int topExp,
	                                        string topPropIds,string topPropCnt,int lotteryDropId){
		ActivityData ad=new ActivityData();
		ad.awardPoint=point;
		ad.awardDesc=awardDesc;
		ad.topAwardMoney=topMoney;
		ad.topAwardGold=topGold;
		ad.topAwardExp=topExp;
		ad.topAwardPropIds=topPropIds;
		ad.topAwardPropCnt=topPropCnt;
		ad.lotteryDropId=lotteryDropId;
		helper.award.Add(point,ad);
	}
	/// <summary>
	/// Returns the live internal list, so anything a caller adds or removes changes what later
	/// callers see.
	/// </summary>
	public static List<ActivityData> GetAcvitityList(){
		return helper.activitys;
	}
	public static ActivityData GetGameAcvitity(int acvitityId){
		return helper.activityId[acvitityId];
	}
	/// <summary>
	/// Copies the award values into a new list, so callers can reorder or trim it without touching
	/// the registry.
	/// </summary>
	public static List<ActivityData> GetActivityAwardList(){
		ActivityData[] ad=new ActivityData[helper.award.Count];
		helper.award.Values.CopyTo(ad,0);
		return new List<ActivityData>(ad);
	}
	public static ActivityData GetAcvitityAward(int point){
		return helper.award[point];
	}
}
