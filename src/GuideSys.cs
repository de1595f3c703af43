/// <summary>
/// Holds the current guide type and step count in a lazily created singleton; BeginGuide and
/// EndGuide reset the step to zero, and FinishOneStep advances it.
/// </summary>
public class GuideSys
{
	static GuideSys Instance_;
	public GuideType GuideTypeInst;
	public int Step;

	public static GuideSys Instance
	{
		get
		{
			if (Instance_ == null)
			{
				Instance_ = new GuideSys();
				return Instance_;
			}
			else
				return Instance_;
		}
	}

	public void BeginGuide (GuideType type)
	{
		GuideTypeInst = type;
		Step = 0;
	}

	public void FinishOneStep()
	{
		// Logs when no guide is active but still increments Step.
		if (GuideTypeInst == GuideType.None)
		{
			Debugger.Log("当前不在引导中却增加了步数");
		}
		Step++;
	}

	public void ForceSetStep(int step)
	{
		Step = step;
	}

	public void EndGuide ()
	{
		GuideTypeInst = GuideType.None;
		Step = 0;
	}

	public enum GuideType
	{
		None = 0,
		Normal = 1,

	}

	public enum Normal
	{
		Slide = 0,
		WaitSlide = 1,
		WaitPress = 2,
		WaitStop = 3,
		IfFail = 4,
		IfSuccess = 5,
	}
}
