/*
 * Drives the player horse in a two-lane endless runner. Each frame it pushes the horse forward
 * along z, slides it sideways between the two lane transforms, and applies gravity through the
 * CharacterController. Public methods called from input start jumps and lane changes, and they
 * only act while the horse is grounded. Trigger contacts either add score and grass or start the
 * crash sequence. The crash sequence swaps in the ragdoll, then uses delayed calls to freeze the
 * other players and animators and finally pause the game.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public float speed = 10.0f;
	public GameObject horseRun;
	public GameObject horsesaddleregdoll;
	public GameObject pauseCamera;
    int currentPos = 1;
	CharacterController controller;
	public Animator anim;
	public int horseNum;
	public GameObject cam;
	public GameObject particaleSystem;

	public float jumpspeed = 10.0f;
	public float gravity = 20.0f;
	Vector3 moveDirection = Vector3.zero;
	public Transform position1;
	public Transform position2;
	bool moveFromPos1ToPos2;
	bool moveFromPos2ToPos1;
	float timeMove;
	bool gameOver;
	bool crashed;
	bool dontMove;
	/// <summary>
	/// Jump cooldown in seconds; JumpButton acts only once this has counted down to zero or below,
	/// so the first jump is possible 1.25 s after start.
	/// </summary>
	float timerStep=1.25f;
	void Start()
	{
		controller=GetComponent<CharacterController>();
		// The horse starts in the position2 lane, which currentPos tracks as 2.
		transform.position=position2.position;
		currentPos=2;
		anim.SetInteger("horse",0);
        AudioManagerScript.AudioInstance.horseWhinny(horseNum);

    }

	public void particaledelay()
	{
		particaleSystem.SetActive (true);
	}
	void Update()
	{
        timerStep -= Time.deltaTime;

        // Forward motion is applied straight to the transform at 70 units per second and is not
        // part of controller.Move; at 60 fps that is about 1.17 units per frame.
        gameObject.transform.position = gameObject.transform.position + new Vector3 (0,0,Time.deltaTime*70);
		if (controller.isGrounded == true && particaleSystem.activeSelf==false) {
			// Dust returns 0.25 s after the horse is grounded; while airborne it stays off.
			Invoke("particaledelay",0.25f);
		}
		else if(controller.isGrounded == false) {
			particaleSystem.SetActive (false);
		}

		if(moveFromPos1ToPos2)
		{
			// Once 0.5 s has passed the move is finished; the Lerp below, with t clamped at 1,
			// leaves x exactly on the target lane.
			if(timeMove>=0.5f)
			{
				transform.position=new Vector3(position1.position.x,transform.position.y,transform.position.z);
				transform.localEulerAngles=new Vector3(0,0,0);
				moveFromPos1ToPos2=false;
				currentPos=2;
					}
			timeMove+=Time.deltaTime;
			// Only x is interpolated, so jumps and forward motion continue during the move;
			// timeMove*2 spreads it over 0.5 s, e.g. at 0.25 s the horse is halfway.
			transform.position=Vector3.Lerp(new Vector3(position1.position.x,transform.position.y,transform.position.z),new Vector3(position2.position.x,transform.position.y,transform.position.z),timeMove*2);

		}
		if(moveFromPos2ToPos1)
		{
			if(timeMove>=0.5f)
			{
				transform.position=new Vector3(position2.position.x,transform.position.y,transform.position.z);
				transform.localEulerAngles=new Vector3(0,0,0);
				moveFromPos2ToPos1=false;
				currentPos=1;
					}
			timeMove+=Time.deltaTime;
			transform.position=Vector3.Lerp(new Vector3(position2.position.x,transform.position.y,transform.position.z),new Vector3(position1.position.x,transform.position.y,transform.position.z),timeMove*2);

				}

		// Gravity builds downward speed every frame, and a jump replaces it with jumpspeed.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}

	public void HorseJumpState()
	{
		Debug.Log("JUMP HORSE"+this.gameObject.name);
		moveDirection.y=jumpspeed;
		// The capsule is half as wide while airborne; JumpTime doubles it back after 0.8 s.
		controller.radius=controller.radius*0.5f;
		Invoke("JumpTime",0.8f);
		Invoke("HorseRunState",0.75f);
		particaleSystem.SetActive (false);
		
	}
	
	public void HorseRunState()
    {
		anim.SetInteger("horse",0);
	}

	public void HorseIdleState()
	{
		anim.SetInteger("horse",5);
	}

	void JumpTime()
	{
		controller.radius=controller.radius*2;
	}

	public void JumpButton()
	{
		Debug.Log("timer"+timerStep);
		if (timerStep<=0 && controller.isGrounded ) {
			timerStep=1.25f;
			anim.SetInteger ("horse", 1);
			// The jump itself runs through Invoke on the next update pass, and it falls back to
			// the running value 0.75 s later.
			Invoke ("HorseJumpState", 0.00001f);
			AudioManagerScript.AudioInstance.jumpSound (horseNum);
				
		}
	}

	public void Swipe()
	{
		
		if(!dontMove)
		{
			// A lane change starts only when grounded, when no other change is in progress, and
			// when not on a bridge; it always heads for the other lane, tilted 15 degrees toward
			// it.
			if(currentPos!=2 && controller.isGrounded  && moveFromPos1ToPos2==false && moveFromPos2ToPos1==false )
			{
				moveFromPos1ToPos2=true;
				transform.localEulerAngles=new Vector3(0,-15,0);
				timeMove=0;
			}
			else if(currentPos!=1 && controller.isGrounded  && moveFromPos1ToPos2==false && moveFromPos2ToPos1==false)
			{
					moveFromPos2ToPos1=true;
				transform.localEulerAngles=new Vector3(0,15,0);
				timeMove=0;
			}
		}
	}
	void GameOveronTriggerEnter()
	{
		if(!gameOver)
		{
			gameOver=true;
			InterstitialAdShow.Instance.ShowInterstitial();
			particaleSystem.SetActive (false);
			GUIManager.GuiInstance.gameOver.SetActive(true);
			GUIManager.GuiInstance.GrassObstaclesDestroy();
			Time.timeScale=0f;
            AudioManagerScript.AudioInstance.pauseSound();
            GUIManager.GuiInstance.scorecheck();
			CrossMarket.Instance.ShowAd();
		}
	}

	void DisableScript()
	{
		// Disables every tagged player and animator, so the scene stays frozen behind the
		// game-over screen.
		GameObject[] player=GameObject.FindGameObjectsWithTag("Player");
		for (int i=0; i<player.Length; i++) {
			player[i].GetComponent<Player>().enabled=false;
		}

		GameObject[] animator=GameObject.FindGameObjectsWithTag("animator");
		for (int i=0; i<animator.Length; i++) {
			animator[i].GetComponent<Animator>().enabled=false;
		}
	}
	        
    void OnTriggerEnter(Collider coll)
	{
		Debug.Log(coll.gameObject.tag);
		// The grass count is read at entry, so the multiplier tags below scale by it, e.g. grass 4
		// on "Double" adds 5*4=20.
		int grassCollect=GUIManager.GuiInstance.grass;

		// crashed lets a crash be handled once. Time.timeScale is set to 0 only later, in
		// GameOveronTriggerEnter, so both delays elapse normally.
		if((coll.gameObject.tag=="hurdle" || coll.gameObject.tag=="terrainCollider" || coll.gameObject.tag=="bridgehurdles")  && !crashed)
		{
			crashed=true;
			horseRun.SetActive(false);
			horsesaddleregdoll.SetActive(true);
            AudioManagerScript.AudioInstance.horseDie(horseNum);

						gameObject.GetComponent<Player>().enabled=false;


			pauseCamera.SetActive(false);
			Invoke("GameOveronTriggerEnter",2);
			Invoke("DisableScript",1.5f);
			GUIManager.GuiInstance.gamePanel.SetActive(false);
			
		}
		else if(coll.gameObject.tag=="Single"){
			GUIManager.GuiInstance.score+=3*grassCollect;
		}
		else if(coll.gameObject.tag=="Double"){
			GUIManager.GuiInstance.score+=5*grassCollect;
		}
		else if(coll.gameObject.tag=="Tripple"){
			GUIManager.GuiInstance.score+=8*grassCollect;
		}
		else if(coll.gameObject.tag=="Forth"){
			GUIManager.GuiInstance.score+=10*grassCollect;
		}
		else if(coll.gameObject.tag=="Grass"){
			Debug.Log("Grass",coll.gameObject);
			// Each grass pickup raises the multiplier base by one; "grassreset" puts it back to 1.
			GUIManager.GuiInstance.grass+=1;
            AudioManagerScript.AudioInstance.Collectable(horseNum);
            Destroy(coll.gameObject);
		}
		else if(coll.gameObject.tag=="grassreset"){
			Debug.Log("Grass",coll.gameObject);
			GUIManager.GuiInstance.grass=1;
			Destroy(coll.gameObject);
		}
	}

	void OnTriggerStay(Collider colstay) {

		if(colstay.gameObject.tag=="Bridge"){
			dontMove=true;
			Debug.Log("Trigger Stay");
			// On a bridge any lane change in progress is cancelled where it stands, and the camera
			// is raised until the bridge trigger is left.
			moveFromPos1ToPos2=false;
			moveFromPos2ToPos1=false;
			transform.localEulerAngles=new Vector3(0,0,0);
			cam.GetComponent<SmoothFollow>().height=50;
		}
	}
	void OnTriggerExit(Collider colexit) {

		if(colexit.gameObject.tag=="Bridge"){
			dontMove=false;
			cam.GetComponent<SmoothFollow>().height=35;
		}
	}
}
