using UnityEngine;

/// <summary>
/// Runs the tyre change stage by stage from the tools' events: jack the car up, unscrew the flat
/// tyre, put the spare on, insert its screws, tighten them, jack the car down. The time from Start
/// to the end is saved as the tyre replace time.
/// </summary>
public class FlatTyreSceneController : MonoBehaviour
{
	static FlatTyreSceneController instance;

	public TouchAgent touchAgent;
	public FlatTyreCar car;

	public Jack jack;
	public Wrench wrench;
	public SpareTyreSection spareTyreSection;
	public ScrewsSection screwsSection;

	private FlatTyreSceneState state;
	private float startTime;

	public static FlatTyreSceneController Instance { get { return instance; } }

	public FlatTyreSceneState State { get { return state; } }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		jack.OnMoved += jack_OnMoved;
		jack.OnRelease += jack_OnRelease;
		for (int i = 0; i < car.screws.Length; i++)
			car.screws[i].OnCameLoose += screw_OnCameLoose;
		spareTyreSection.OnTyrePlaced += spareTyreSection_OnTyrePlaced;
		screwsSection.OnTyrePlaced += screwsSection_OnTyrePlaced;
		car.spareTyre.OnDone += spareTyre_OnDone;

		wrench.GoOut();
		startTime = Time.time;
		_SetStage(FlatTyreSceneState.JackUp, jack);
	}

	void _SetStage(FlatTyreSceneState stage, Tool tool)
	{
		if (touchAgent.ActiveTool != null) touchAgent.ActiveTool.IsActive = false;

		state = stage;
		touchAgent.ActiveTool = tool;

		if (tool != null) tool.IsActive = true;
	}

	/// <summary>
	/// The body rests on the jack's top part, so it moves by the same amount.
	/// </summary>
	void jack_OnMoved(float amount)
	{
		car.bodyTransform.position += new Vector3(0f, amount, 0f);
	}

	void jack_OnRelease()
	{
		if (state == FlatTyreSceneState.JackUp && jack.Force >= 1f)
		{
			wrench.ComeIn();
			_SetStage(FlatTyreSceneState.Unscrew, wrench);
		}
		else if (state == FlatTyreSceneState.JackDown && jack.Force <= 0f)
		{
			_SetStage(FlatTyreSceneState.Done, null);
			MainStatic.instance.statsManager.SetTyreReplaceTime(Time.time - startTime);
		}
	}

	/// <summary>
	/// When the last screw comes loose the wrench flies out at once, still under the finger, and
	/// the spare tyre comes in.
	/// </summary>
	void screw_OnCameLoose(Screw screw)
	{
		for (int i = 0; i < car.screws.Length; i++)
			if (!car.screws[i].IsLoose) return;

		wrench.GoOut();
		spareTyreSection.Activate();
		_SetStage(FlatTyreSceneState.SpareTyre, spareTyreSection);
	}

	void spareTyreSection_OnTyrePlaced()
	{
		spareTyreSection.Deactivate();
		screwsSection.Activate();
		_SetStage(FlatTyreSceneState.InsertScrews, screwsSection);
	}

	void screwsSection_OnTyrePlaced()
	{
		for (int i = 0; i < car.spareTyre.screws.Length; i++)
			if (!car.spareTyre.HasScrew(i)) return;

		screwsSection.Deactivate();
		// Screw.Rotate tightens on negative turns, the only ones the wrench passes on when
		// JustClockwise is false.
		wrench.JustClockwise = false;
		wrench.ComeIn();
		_SetStage(FlatTyreSceneState.Screws, wrench);
	}

	void spareTyre_OnDone()
	{
		wrench.GoOut();
		jack.goesUp = false;
		_SetStage(FlatTyreSceneState.JackDown, jack);
	}
}
