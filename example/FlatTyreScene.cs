// The flat-tyre minigame's scene: the car on the roadside, the jack, the wrench, the spare tyre and its screws, laid out
// in world units under a camera that shows 360 pixels a unit (screen pixel = 960 + 360x, 540 + 360y).
using UnityEngine;

/// <summary>
/// Builds the minigame's scene. Every part built here is stored on the controller, which is made
/// first, as the comment below says.
/// </summary>
public static class FlatTyreScene
{
	[Scene("FlatTyreScene", 14)]
	public static void BuildScene()
	{
		// First, so its Awake sets Instance before the tools' OnEnable reads it.
		GameObject controllerObject = Build.Obj("FlatTyreSceneController");
		FlatTyreSceneController controller = controllerObject.AddComponent<FlatTyreSceneController>();
		controller.touchAgent = controllerObject.AddComponent<TouchAgent>();

		Camera camera = Build.Add<Camera>("Main Camera");
		// z -10 keeps the camera in front of the z 0 plane everything stands on. An
		// orthographicSize of 1.5 is half of 3 units, which at 360 pixels a unit is the 1080-pixel
		// height.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.orthographicSize = 1.5f;

		FlatTyreCar car = Build.Add<FlatTyreCar>("Car");
		// At sets world positions, so a child placed after parenting keeps these coordinates
		// wherever its parent is. For example, the body at (1, 0.2) lands on pixel (1320, 612).
		car.bodyTransform = At(Build.Obj("Body", car.transform), 1f, 0.2f);
		car.tyrePosition = At(Build.Obj("TyrePosition", car.bodyTransform), 1f, -0.4f);
		Transform flatTyre = At(Build.Obj("FlatTyre", car.bodyTransform), 1f, -0.4f);
		// The screws sit 0.2 either side of the flat tyre's middle at x 1. The spare's screws keep
		// the same offsets from its own middle at x -1.8.
		car.screws = new[] { NewScrew("Screw0", flatTyre, 0.8f, -0.4f), NewScrew("Screw1", flatTyre, 1.2f, -0.4f) };
		controller.car = car;

		Jack jack = Build.Add<Jack>("Jack");
		// The jack stands under the tyre's x of 1. Its top point at -0.74 is 0.34 below the tyre's
		// middle at -0.4.
		At(jack.gameObject, 1f, -1f);
		jack.bottomHands = new[] { Build.Obj("BottomHand0", jack.transform).transform, Build.Obj("BottomHand1", jack.transform).transform };
		jack.topHands = new[] { Build.Obj("TopHand0", jack.transform).transform, Build.Obj("TopHand1", jack.transform).transform };
		jack.topPart = At(Build.Obj("TopPart", jack.transform), 1f, -0.7f);
		jack.topPoint = At(Build.Obj("TopPoint", jack.transform), 1f, -0.74f);
		jack.handle = At(Build.Obj("Handle", jack.transform), 2f, -1f);
		jack.angleWide = 30f;
		jack.handleBottom = 0f;
		jack.handleTop = 90f;
		jack.handleCycleForce = 1f;
		jack.goesUp = true;
		jack.myAnimator = Build.Anim(jack.gameObject);
		controller.jack = jack;

		Wrench wrench = Build.Add<Wrench>("Wrench");
		wrench.myTransform = At(wrench.gameObject, -3f, -0.3f);
		BoxCollider2D wrenchArea = wrench.gameObject.AddComponent<BoxCollider2D>();
		wrenchArea.size = new Vector2(0.3f, 0.3f);
		wrench.areaCollider = wrenchArea;
		wrench.snapArea = 0.1f;
		wrench.JustClockwise = true;
		wrench.commingDuration = 0.2f;
		wrench.screwStiffnessCurve = AnimationCurve.Linear(0f, 4f, 1f, 4f);
		controller.wrench = wrench;

		// The false argument builds the section inactive, as it does for the screws section and
		// the sample screw below.
		SpareTyreSection spareSection = Build.Add<SpareTyreSection>("SpareTyreSection", null, false);
		At(spareSection.gameObject, -1.8f, -0.9f);
		spareSection.area = spareSection.gameObject.AddComponent<BoxCollider2D>();
		spareSection.area.size = new Vector2(0.5f, 0.5f);
		spareSection.myGameObject = spareSection.gameObject;
		spareSection.snapArea = 0.2f;
		SpareTyre spareTyre = Build.Add<SpareTyre>("SpareTyre", spareSection.transform);
		// One transform fills both fields.
		spareSection.tyreTransform = spareTyre.myTransform = spareTyre.transform;
		spareTyre.screws = new[] { NewScrew("Screw0", spareTyre.transform, -2f, -0.9f), NewScrew("Screw1", spareTyre.transform, -1.6f, -0.9f) };
		spareTyre.screwPlaces = new[] { spareTyre.screws[0].transform, spareTyre.screws[1].transform };
		// The section and the car share this one SpareTyre.
		spareSection.spareTyre = car.spareTyre = spareTyre;
		controller.spareTyreSection = spareSection;

		ScrewsSection screwsSection = Build.Add<ScrewsSection>("ScrewsSection", null, false);
		At(screwsSection.gameObject, -2f, -1f);
		screwsSection.area = screwsSection.gameObject.AddComponent<BoxCollider2D>();
		screwsSection.area.size = new Vector2(0.4f, 0.4f);
		screwsSection.myGameObject = screwsSection.gameObject;
		screwsSection.snapArea = 0.1f;
		screwsSection.screwSampleGameObject = Build.Obj("ScrewSample", screwsSection.transform, false);
		screwsSection.screwSampleTransform = screwsSection.screwSampleGameObject.transform;
		controller.screwsSection = screwsSection;
	}

	static Transform At(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0f);
		return go.transform;
	}

	static Screw NewScrew(string name, Transform parent, float x, float y)
	{
		Screw screw = Build.Add<Screw>(name, parent);
		screw.myTransform = At(screw.gameObject, x, y);
		screw.myRenderer = screw.gameObject.AddComponent<SpriteRenderer>();
		screw.roundsNeeded = 1;
		return screw;
	}
}
