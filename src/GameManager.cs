/*
 * Owns level progress: obstacles and buttons are parallel arrays indexed by currentObstacle. Awake
 * builds the background plane, greys every button and makes the first one the goal; each goal
 * press calls NextObstacle, which activates the matching obstacle and lights the next button. The
 * run timer and music start after the first press and stop when the last button is reached.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public Material backgroundMaterial;
	public static GameManager Instance;
	public AudioClip gameMusic;
	public GameObject[] obstacles;
	public Button[] buttons;
	public GUIText gameTimerText;
	private float gameTimer;
	private bool timerRunning;

	private int currentObstacle;

	void Awake () {
		Instance = this;
		const float bgWidth = 80;
		const float bgHeight = 60;
		const float cellSize = 1;
		GameObject bgObject = new GameObject("BackgroundPlane");
		MeshRenderer mRenderer = bgObject.AddComponent<MeshRenderer>();
		MeshFilter mFilter = bgObject.AddComponent<MeshFilter>();
		// 80 by 60 with cell size 1 gives an 80 by 60 grid of quads.
		mFilter.mesh = MeshFactory.CreatePlane(bgWidth, bgHeight, cellSize);
		mRenderer.material = backgroundMaterial;
		bgObject.transform.position = new Vector3(-10f, 0f, 10f);
		foreach (Button button in FindObjectsOfType<Button>()) {
			SpriteRenderer sRenderer = button.transform.Find("trigger").GetComponent<SpriteRenderer>();
			sRenderer.color = new Color(0.5f, 0.5f, 0.5f);
		}
		SpriteRenderer sRender = buttons[0].transform.Find("trigger").GetComponent<SpriteRenderer>();
		sRender.color = Color.white;
		buttons[0].isGoal = true;
	}

	public void Update () {
		// After the last button the text keeps its final time and "!!".
		if (currentObstacle >= buttons.Length) {
			return;
		}
		//timer
		if (timerRunning) {
			gameTimer += Time.deltaTime;
		}
		// Example: 125.4 s rounds to 125, giving 2 minutes and 5 seconds, shown as "02:05".
		int seconds = Mathf.RoundToInt(gameTimer);
		int mins = seconds / 60;
		seconds = seconds % 60;
		gameTimerText.text = (mins >= 10 ? "" + mins : "0" + mins) + (seconds >= 10 ? ":" + seconds : ":0" + seconds);
	}

	public void NextObstacle () {
		if (currentObstacle >= obstacles.Length) {
			return;
		}
		MoveObject tempMove = obstacles[currentObstacle].GetComponent<MoveObject>();
		if (tempMove != null) {
			tempMove.StartMoving();
		}
		LaserTurret tempTurret = obstacles[currentObstacle].GetComponent<LaserTurret>();
		if (tempTurret != null) {
			tempTurret.SetActive(true);
		}
		currentObstacle++;
		if (currentObstacle >= buttons.Length) {
			timerRunning = false;
			audio.Stop();
			gameTimerText.text += "!!";
			return;
		}
		buttons[currentObstacle].isGoal = true;
		buttons[currentObstacle].transform.Find("trigger").GetComponent<SpriteRenderer>().color = Color.white;
		// Reaching index 1 means the first button was pressed, so the timer and music start here
		// rather than at load.
		if (currentObstacle == 1) {
			timerRunning = true;
			gameTimer = 0f;
			audio.clip = gameMusic;
			audio.Play();
		}
	}

}
