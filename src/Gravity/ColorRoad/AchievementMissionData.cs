/*
 * Plain data rows for achievement missions and their reward entries. The fields carry no logic.
 * Most of them carry DisplayName labels from Gravity.ExcelSerializer.
 */
using System;
using System.Collections.Generic;
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad {
	public class AchievementMissionData {
		[DisplayName("任务ID")]
		public int MissionID;
		[DisplayName("任务名字")]
		public string AchievmentName;
		[DisplayName("任务描述")]
		public string Description;
		/// <summary>
		/// Unlike the fields around them, MaxLevel and GotoWayItemID have no DisplayName label.
		/// </summary>
		public int MaxLevel;
		[DisplayName("KPI类型")]
		public KPIType Type;
		[DisplayName("任务初始值")]
		public int InitialValue;
		[DisplayName("目标数值")]
		public ListDataColumn<long> TargetValues;
		[DisplayName("活跃度")]
		public ListDataColumn<int> ActivityScores;
		[DisplayName("奖励列表")]
		public List<string> RewardIDList;
	    public string GotoWayItemID;
	}

	public class AchievementRewardData {
		public string ItemID;
        public Reward RewardData;
	}
}
