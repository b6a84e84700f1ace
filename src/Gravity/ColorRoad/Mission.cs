/*
 * Tracks goals driven by KPI events. Mission compares a counter against one target, while
 * LevelMission also checks a current-level target. Progress, ID and state live in the
 * IMissionMessage each objective wraps, so the objective itself holds only the rules.
 * ObjectiveManager.PostEvent feeds every event to every listed objective. It then fires
 * current-level completions, removes the fully completed objectives from its list, calls their
 * OnComplete and raises ObjectiveStateChanged.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Gravity.ColorRoad
{
    /// <summary>
    ///     Objective目标不可重复, 包含最终目标的状态
    /// </summary>
    public class Mission : IObjective
    {
        private static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds MissionID, State and CurrentValue; the properties below read and write through it.
        /// </summary>
        private IMissionMessage message;
        private KPIType type;
        private KPIValueOperation valueOperation;
        private KPICompleteFunction completeFunction;
        private int targetValue;

        public int MissionID
        {
            get { return message.MissionID; }
            set { message.MissionID = value; }
        }

        public MissionState State
        {
            get { return message.State; }
            set { message.State = value; }
        }

        public int CurrentValue
        {
            get { return message.CurrentValue; }
            set { message.CurrentValue = value; }
        }

        public object Tag => this.message;

        /// <summary>
        /// Compares CurrentValue with targetValue by the chosen function. Example: with
        /// GreaterEqual and a target of 10, a value of 9 gives false and 10 gives true. Never and
        /// Always ignore the value, and an unknown function is logged and gives false.
        /// </summary>
        public bool Completed
        {
            get
            {
                switch (completeFunction)
                {
                    case KPICompleteFunction.Never:
                        return false;
                    case KPICompleteFunction.Less:
                        return CurrentValue < targetValue;
                    case KPICompleteFunction.LessEqual:
                        return CurrentValue <= targetValue;
                    case KPICompleteFunction.Greater:
                        return CurrentValue > targetValue;
                    case KPICompleteFunction.GreaterEqual:
                        return CurrentValue >= targetValue;
                    case KPICompleteFunction.Equal:
                        return CurrentValue == targetValue;
                    case KPICompleteFunction.NotEqual:
                        return CurrentValue != targetValue;
                    case KPICompleteFunction.Always:
                        return true;
                    default:
                        logger.Error("Unsupported function {0}", completeFunction);
                        return false;
                }
            }
        }

        public event System.Action MissionCompleted;

        public Mission(IMissionMessage message, KPIType type, KPIValueOperation valueOperation,
            KPICompleteFunction completeFunction, int targetValue)
        {
            this.message = message;
            this.type = type;
            this.valueOperation = valueOperation;
            this.completeFunction = completeFunction;
            this.targetValue = targetValue;
        }

        /// <summary>
        /// Events of another KPI type are ignored. Add accumulates, Overwrite replaces and OverTop
        /// keeps the highest value seen; other operations change nothing. Example with OverTop and
        /// a current value of 7: an event of 5 leaves 7, and an event of 12 sets 12. State is not
        /// checked, so values keep moving after completion.
        /// </summary>
        public void ReceiveEvent(KPIType type, int value)
        {
            if (this.type != type)
                return;
            switch (valueOperation)
            {
                case KPIValueOperation.Add:
                    CurrentValue += value;
                    break;
                case KPIValueOperation.Overwrite:
                    CurrentValue = value;
                    break;
                case KPIValueOperation.OverTop:
                    if (value > CurrentValue)
                    {
                        CurrentValue = value;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A state other than Uncompleted is only logged. Completion still happens, so a second call
        /// raises MissionCompleted again.
        /// </summary>
        public void OnComplete()
        {
            if (State != MissionState.Uncompleted)
            {
                logger.Warn("Invalid mission state {0}", State);
            }
            
            State = MissionState.Completed;
            if (MissionCompleted != null)
            {
                MissionCompleted();
            }

            logger.Info("Mission {0} completed", MissionID);
        }
    }

    /// <summary>
    ///     一个Mission对象对应一个任务
    /// </summary>
    public class LevelMission : ILevelObjective
    {
        protected static readonly ILogger logger = new UnityLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // 当前等级的目标值
        public long CurrentTargetValue;
        /// <summary>
        /// maxTargetValue is the final goal used by Completed. The public CurrentTargetValue is the
        /// threshold for the current level, used by CurrentLevelCompleted, and callers can move it.
        /// </summary>
        private long maxTargetValue;

        private KPICompleteFunction completeFunction;
        private IMissionMessage message;
        private KPIType type;
        private KPIValueOperation valueOperation;

        public int MissionID
        {
            get => message.MissionID;
            set => message.MissionID = value;
        }

        public MissionState State
        {
            get => message.State;
            set => message.State = value;
        }

        public int CurrentValue
        {
            get => message.CurrentValue;
            set => message.CurrentValue = value;
        }

        public object Tag => message;

        /// <summary>
        /// Same rules as Mission.Completed, but against maxTargetValue; the int CurrentValue is
        /// widened to long for the comparison.
        /// </summary>
        public bool Completed
        {
            get
            {
                switch (completeFunction)
                {
                    case KPICompleteFunction.Never:
                        return false;
                    case KPICompleteFunction.Less:
                        return CurrentValue < maxTargetValue;
                    case KPICompleteFunction.LessEqual:
                        return CurrentValue <= maxTargetValue;
                    case KPICompleteFunction.Greater:
                        return CurrentValue > maxTargetValue;
                    case KPICompleteFunction.GreaterEqual:
                        return CurrentValue >= maxTargetValue;
                    case KPICompleteFunction.Equal:
                        return CurrentValue == maxTargetValue;
                    case KPICompleteFunction.NotEqual:
                        return CurrentValue != maxTargetValue;
                    case KPICompleteFunction.Always:
                        return true;
                    default:
                        logger.Error("Unsupported function {0}", completeFunction);
                        return false;
                }
            }
        }

        // 当前等级的目标值
        public bool CurrentLevelCompleted
        {
            get
            {
                // Once State is Completed this returns false. After OnCurrentComplete sets that
                // state, PostEvent reports no further current-level completion until State is
                // changed back.
                if (State == MissionState.Completed)
                    return false;
                switch (completeFunction)
                {
                    case KPICompleteFunction.Never:
                        return false;
                    case KPICompleteFunction.Less:
                        return CurrentValue < CurrentTargetValue;
                    case KPICompleteFunction.LessEqual:
                        return CurrentValue <= CurrentTargetValue;
                    case KPICompleteFunction.Greater:
                        return CurrentValue > CurrentTargetValue;
                    case KPICompleteFunction.GreaterEqual:
                        return CurrentValue >= CurrentTargetValue;
                    case KPICompleteFunction.Equal:
                        return CurrentValue == CurrentTargetValue;
                    case KPICompleteFunction.NotEqual:
                        return CurrentValue != CurrentTargetValue;
                    case KPICompleteFunction.Always:
                        return true;
                    default:
                        logger.Error("Unsupported function {0}", completeFunction);
                        return false;
                }
            }
        }

        public event System.Action CurrentLevelMissionCompleted;
        public event System.Action MissionCompleted;

        public LevelMission(IMissionMessage message, KPIType type, KPIValueOperation valueOperation,
            KPICompleteFunction completeFunction, long maxTargetValue, long currentTargetValue)
        {
            this.message = message;
            this.type = type;
            this.valueOperation = valueOperation;
            this.completeFunction = completeFunction;
            this.maxTargetValue = maxTargetValue;
            CurrentTargetValue = currentTargetValue;
        }

        public void ReceiveEvent(KPIType type, int value)
        {
            if (this.type != type)
                return;
            switch (valueOperation)
            {
                case KPIValueOperation.Add:
                    CurrentValue += value;
                    break;
                case KPIValueOperation.Overwrite:
                    CurrentValue = value;
                    break;
                case KPIValueOperation.OverTop:
                    if (value > CurrentValue)
                    {
                        CurrentValue = value;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets State to Completed just as OnComplete does, but raises CurrentLevelMissionCompleted
        /// instead and logs no completion.
        /// </summary>
        public void OnCurrentComplete()
        {
            if (State != MissionState.Uncompleted)
            {
                logger.Warn("Invalid mission state {0}", State);
            }
            
            State = MissionState.Completed;
            if (CurrentLevelMissionCompleted != null)
            {
                CurrentLevelMissionCompleted();
            }
        }

        public void OnComplete()
        {
            if (State != MissionState.Uncompleted)
            {
                logger.Warn("Invalid mission state {0}", State);
            }
            State = MissionState.Completed;
            if (MissionCompleted != null)
            {
                MissionCompleted();
            }
            logger.Info("Mission {0} completed", MissionID);
        }
    }

	/// <summary>
	/// Objectives leave the list only through RemoveObjective, Reset, or PostEvent finding them
	/// completed.
	/// </summary>
	public class ObjectiveManager
	{
        private static readonly ILogger logger = new UnityLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private List<IObjective> objectiveList;

        public event System.Action ObjectiveStateChanged;

        public ObjectiveManager()
        {
            this.objectiveList = new List<IObjective>();
        }

        public void Reset()
        {
            this.objectiveList.Clear();
        }

        /// <summary>
        /// There is no duplicate check: an object added twice receives each event twice, and
        /// RemoveObjective removes only one entry.
        /// </summary>
        public void AddObjective(IObjective mission)
        {
            this.objectiveList.Add(mission);
        }

        public void RemoveObjective(IObjective mission)
        {
            this.objectiveList.Remove(mission);
        }

        /// <summary>
        /// Matches tags by reference (== on object), so the tag must be the same message instance
        /// the objective wraps. Returns null when none matches.
        /// </summary>
        public IObjective FindWithTag(object tag)
        {
            return this.objectiveList.Find(x => { return x.Tag == tag; });
        }

        /// <summary>
        /// Every objective is updated first, then current-level callbacks run, then completed
        /// objectives are removed, then their OnComplete runs. Example: a LevelMission with Add,
        /// GreaterEqual, a current target of 3 and a max of 10 receives an event of 4. CurrentValue
        /// becomes 4, Completed is false, CurrentLevelCompleted is true, so only OnCurrentComplete
        /// runs.
        /// </summary>
        public void PostEvent(KPIType type, int value)
        {
            // 筛选完成的列表
            List<IObjective> completeList = null;
            // 当前关卡的目标完成
            List<ILevelObjective> completeCurrentLevelList = null;
            
            foreach (var mission in this.objectiveList)
            {
                // 根据KPI事件更新mission进度
                mission.ReceiveEvent(type, value);
                if (mission.Completed)
                {
                    if (completeList == null)
                    {
                        completeList = new List<IObjective>();
                    }

                    completeList.Add(mission);
                }

                // A LevelMission can land in both lists in one call. Its OnCurrentComplete then
                // runs before its OnComplete.
                if (mission is ILevelObjective)
                {
                    ILevelObjective cMision = mission as ILevelObjective;
                    if (cMision.CurrentLevelCompleted)
                    {
                        if (completeCurrentLevelList == null)
                        {
                            completeCurrentLevelList = new List<ILevelObjective>();
                        }
                        completeCurrentLevelList.Add(cMision);
                    }
                }
            }

            // 目标完成列表处理
            if (completeCurrentLevelList != null)
            {
                // Callbacks run after the loop over objectiveList, so a handler that adds or
                // removes objectives does not disturb that enumeration.
                foreach (var cMission in completeCurrentLevelList)
                {
                    cMission.OnCurrentComplete();
                }

                completeCurrentLevelList.Clear();
            }

            // 目标完成列表处理
            if (completeList != null)
            {
                // 去除完成列表中的目标
                foreach (var mission in completeList)
                {
                    // Completed objectives are removed before any OnComplete runs, so a
                    // MissionCompleted handler sees the list without them. An objective it adds
                    // does not receive the current event.
                    this.objectiveList.Remove(mission);
                }

                foreach (var mission in completeList)
                {
                    mission.OnComplete();
                }
                completeList.Clear();

                // 通知目标管理器状态改变
                if (ObjectiveStateChanged != null)
                {
                    // Raised only when at least one objective fully completed; current-level
                    // completions alone do not raise it.
                    ObjectiveStateChanged();
                }
            }
        }
    }
}
