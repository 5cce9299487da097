/*
 * Drives a vehicle through the motor of its first WheelJoint2D. Each frame it copies the gas and
 * brake flags from GameManager, cleared once the game ends. Each physics step it ramps, stops or
 * releases the motor and sets the engine-sound pitch from the joint speed. Inisialisasi must run
 * before ConnectMotor because it fills engine.
 */
using UnityEngine;

public class Mesin : MonoBehaviour {
	private Rigidbody2D rg2D;
	private WheelJoint2D[] engine;

	/// <summary>
	/// A copy of the joint's motor struct; changes take effect only when assigned back to
	/// engine[0].motor.
	/// </summary>
	private JointMotor2D motorJoin;
	[SerializeField] private Vector2 centerOfMass;
	public float maxSpeed;
	public float acceleration = -500;
	private bool isGas;
	private bool isBreak;

	private AudioSource[] Sounds;

	private const float lowPitch = 0.5f;
	private const float highPitch = 5f;
	private const float facktor = 0.001f;

	void Start () {
		Inisialisasi ();
		ConnectMotor ();
	}

	void Update () {
		EngineController ();
	}

	void FixedUpdate () {
		Engine ();
		EngineSound ();
	}

	private void ConnectMotor(){
		motorJoin = engine [0].motor;
	}

	private void Engine(){
		if (isGas) {
			// Example: acceleration -500, maxSpeed -1000, fixed step 0.02 s: speed goes 0, -10,
			// -20 and so on. Once it is no longer above maxSpeed it is pinned there; a positive
			// maxSpeed is reached at once.
			if (motorJoin.motorSpeed > maxSpeed) {
				motorJoin.motorSpeed += acceleration * Time.deltaTime;
			} else {
				motorJoin.motorSpeed = maxSpeed;
			}
			engine[0].useMotor = true;
			engine[0].motor = motorJoin;
		}else if(isBreak){
			engine[0].useMotor = true;
			motorJoin.motorSpeed = 0;
			engine[0].motor = motorJoin;
		}else if(GlobalValues.inc.IsGameover() && GlobalValues.inc.IsFinish()){
			engine[0].useMotor = true;
			motorJoin.motorSpeed = 0;
			engine[0].motor = motorJoin;
			Debug.Log ("Engine Stop!");
		}else{
			// Not assigned back, so the joint keeps its old motor value, but with useMotor off the
			// wheel runs free. The next gas press ramps from 0.
			motorJoin.motorSpeed = 0;
			engine[0].useMotor = false;
		}
	}

	private void EngineSound(){
		if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish()) {
			// Uses the pitch set on the previous step, so the sound goes silent while |jointSpeed|
			// is under 300 (0.6 / 0.002).
			if (Sounds [1].pitch < 0.6) {
				Sounds [1].mute = true;
			} else {
				Sounds [1].mute = false;
			}

			float SpeedMutlak = Mathf.Abs ( engine [0].jointSpeed );
			// Example: jointSpeed -1500 gives 1500 * 0.001 * 2 = 3, inside the 0.5 to 5 clamp;
			// 2500 or more pins pitch at 5.
			float EngineSpeed = Mathf.Abs ( SpeedMutlak * facktor * 2);
			Sounds [1].pitch = Mathf.Clamp ( EngineSpeed , lowPitch , highPitch);
		} else {
			Sounds[1].mute = true;
		}
	}

	private void EngineController(){
		if (!GlobalValues.inc.IsGameover () && !GlobalValues.inc.IsFinish()) {
			isGas = GameManager.inc.gas;
			isBreak = GameManager.inc.breake;
		} else {
			isGas = false;
			isBreak = false;
		}
	}

	public void Inisialisasi(){
		rg2D = GetComponent<Rigidbody2D> ();
		rg2D.centerOfMass = centerOfMass;
		engine = GetComponents<WheelJoint2D> ();
		// Sounds[1], the second AudioSource on this object, is the one EngineSound mutes and
		// pitches.
		Sounds = GetComponents<AudioSource> ();
		isGas = false;
		isBreak = false;
	}
}
