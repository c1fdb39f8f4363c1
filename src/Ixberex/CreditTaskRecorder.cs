/*
 * One task's saved progress and a copy of its config, shared by daily tasks and achievements.
 * AddCurrent grows progress and saves at once. RequestReward submits the mission to the server
 * only when the goal is reached and no reward has been taken yet. GetReward marks the task
 * rewarded, saves, and sends OnCreditTaskRewardVerified.
 */
namespace Ixberex
{
    public class CreditTaskRecorder
    {
        public int id;
        public string serverId;
        public string type;
        public int goal;
        public string des;
        public int current;
        public bool rewarded;
        public int pt;

        public bool completed
        {
            // A goal of 0 counts as complete from the start, and current can pass goal because
            // AddCurrent does not cap it.
            get { return current >= goal; }
        }

        public void SetConf(string serverId, string type, int goal, string des)
        {
            this.serverId = serverId;
            this.type = type;
            this.goal = goal;
            this.des = des;
        }

        public CreditTaskType GetTaskType()
        {
            return type.GetStringEnum<CreditTaskType>();
        }

        public string GetDes()
        {
            return des;
        }

        public int GetPtNum()
        {
            return pt;
        }

        public void UpdatePt(int num)
        {
            pt = num;
        }

        public void AddCurrent(int num)
        {
            current += num;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
        }

        public void RequestReward()
        {
            if (completed && !rewarded)
            {
                // The mission id comes from an overridable method, so daily recorders send their
                // damping-staged id here.
                TSingleton<CreditServerMgr>.S.MissionSubmit(GetMissionId());
            }
        }

        public void GetReward()
        {
            rewarded = true;
            DataClassHandler<CreditLocalData>.data.SetDataDirty();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRewardVerified, this);
        }

        protected virtual string GetMissionId()
        {
            return serverId;
        }
    }
}
