/*
 * Task kinds numbered 1 to 11 and task states 1 to 4; for both, the default 0 names none.
 */
namespace Proj_CarFactory.TaskSystem
{
	public enum ETask
	{
		CarShow = 1,
		ReBuild = 2,
		Sell = 3,
		Aircraft = 4,
		GlobalTravel = 5,
		OpenStall = 6,
		StallLV = 7,
		StallGetGain = 8,
		ResearchState = 9,
		Stock = 10,
		Guide = 11,
	}

	public enum TaskState
	{	
		Lock = 1, //任务未激活
        Active = 2, //任务激活
        Over = 3, //任务完成
        Close = 4
	}
}
