/*
 * Moves the car forward along z and sideways along x every physics step, and the integer stato
 * chooses how speed and steering are set: 100 accelerates and steers, 90, 250 and 260 hold a
 * fraction of top speed, 300 brakes into the stopped state 400, and 500 or 700 park in 600. In
 * state 90 the first steering input moves the tutorial manager on stateMachine from 300 to 400.
 * After the switch, one shared step turns speed and speedSterzo into a clamped position and turns
 * the gauge needle.
 */
using UnityEngine;

public class sc_muovi_player : MonoBehaviour {
	public int stato;
	public float speed, parametroSpeed,percSpeed, speedSterzo, speedSterzoMax, speedMinima, speedMassima, limiteLeft, limiteRight, decelleratorPCT, acceleratorPCT;
	public bool fermati;
	public bool riparti;
	private float speedTwirl;

	public Transform lookAtMe;
	public Transform lancettaPerno;
	public GameObject stateMachine;
	public GameObject cam;
	public bool left;
	public bool right;

	// Use this for initialization
	void Start () {
		stato = 100;
		speedTwirl = -300;	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		switch(stato)
		{
		case 90: // GO FULL SPEED
			speed = speedMassima * percSpeed;
			
			if(left|| right)
			{	//Mobile
				
				
				if(stateMachine.GetComponent<sc_tutorial_manager>().stato == 300)
				{					
					stato = 100;
					stateMachine.GetComponent<sc_tutorial_manager>().stato = 400;
				}
				
				speedSterzo = 0;				
				
				// With left only this gives -speedSterzoMax, with right only the second block
				// gives +speedSterzoMax, and with both set the second block wins; at or below
				// speedMinima steering stays 0.
				if(left || !right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = -speedSterzoMax;
					}
				}
				
				if(!left || right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = speedSterzoMax;
					}
				}
				
				
			} //end M
			else
			{// non Mobile
				  
			
				speedSterzo = Input.GetAxis("Horizontal") * speedSterzoMax;
				
				
				if(stateMachine.GetComponent<sc_tutorial_manager>().stato == 300 && speedSterzo !=0)
				{					
					stato = 100;
					stateMachine.GetComponent<sc_tutorial_manager>().stato = 400;
				}
				
			}//fine mobile-nonMibile
			
			break;
		case 100:
			// normal run
			if(speed > 0)
			{
			// Speed grows linearly in time, e.g. parametroSpeed 0.2 adds 0.004 per 0.02 s step; a
			// speed of exactly 0 never starts growing here.
			speed = parametroSpeed * Time.deltaTime + speed;
			// The gauge and the steering are scaled to speedMassima, so speed stops there.
			if(speed > speedMassima) speed = speedMassima;
			}
			
			if(left || right)
			{	//Mobile
				speedSterzo = 0;
				
				if(left || !right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = -speedSterzoMax;
					}
				}
				
				if(!left || right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = speedSterzoMax;
					}
				}
				
			} //end M
			else
			{// non Mobile
				speedSterzo = Input.GetAxis("Horizontal") * speedSterzoMax;
				
			}//fine mobile-nonMibile
			break;
		case 200:
			break;
		case 250: // dark side
			speed = speedMassima * percSpeed;
			
			if(left || right)
			{	//Mobile
				speedSterzo = 0;
				
				if(left || !right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = -speedSterzoMax;
					}
				}
				
				if(!left || right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = speedSterzoMax;
					}
				}
				
			} //end M
			else
			{// non Mobile
				speedSterzo = 0;
				
			}//fine mobile-nonMibile
			
			cam.transform.Rotate(new Vector3(0, 0,   Time.deltaTime * speedTwirl) , Space.World);
			
			break;
		
		
		case 260:
			speed = speedMassima * percSpeed;
			
			if(left || right)
			{	//Mobile
				speedSterzo = 0;
				
				if(left || !right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = -speedSterzoMax;
					}
				}
				
				if(!left || right)
				{
					if(speed <= speedMinima)
					{
						speedSterzo = 0;
					}
					else
					{
						speedSterzo = speedSterzoMax;
					}
				}
			} //end M
			else
			{// non Mobile
				speedSterzo = 0;
				
			}//fine mobile-nonMibile
			
			cam.transform.Rotate(new Vector3(0, 0,   Time.deltaTime * speedTwirl) , Space.World);
			// eulerAngles.z reads 0 to 360, so this accepts any roll within 10 degrees of level;
			// at -300 degrees per second and a 0.02 s step the roll moves 6 degrees, too little to
			// jump the 20 degree window.
			if( cam.transform.eulerAngles.z > 350 && cam.transform.eulerAngles.z <= 360 || cam.transform.eulerAngles.z >= 0 && cam.transform.eulerAngles.z <= 10)
			{
				cam.transform.eulerAngles = new Vector3(0, 0, 0); 
				stato = 100;
				
			}
			
			break;
		
		
		
		
		
		
		
		
		case 300:
			// stop car
			if(!audio.isPlaying) audio.Play();
			// Keeps decelleratorPCT percent of speed each step: 80 takes speed 10 to 8, 6.4, 5.12
			// until it drops below speedMinima.
			speed = speed * decelleratorPCT / 100;
			
			if(speed < speedMinima)
			{
				speed = 0;
				stato = 400;	
			}
			break;
		case 400:
			//fermo del tutto
			break;
		case 500:
			//partenza minima
			speed = 0.02f;
			stato = 600;
			break;
		case 600:
			//partenza incrementale
			break;
		case 700:
			speed = 0;
			stato = 600; // or 400	
			break;
		}
		
		Vector3 tNewPos;
		
		tNewPos = transform.position;
		tNewPos.z = transform.position.z + speed * Time.deltaTime;
		// Steering is scaled by speed/speedMassima, so it is zero while stopped; speedSterzo 4 at
		// half top speed moves 2 units per second.
		tNewPos.x = transform.position.x + speedSterzo * Time.deltaTime * speed/speedMassima;
		
		if(tNewPos.x < limiteLeft)
		{
			tNewPos.x = limiteLeft;
		}
		
		if(tNewPos.x > limiteRight)
		{
			tNewPos.x = limiteRight;
		}
		
		
		transform.position = tNewPos;
				
		lancettaPerno.localEulerAngles = new Vector3(0, 0, -180 * speed/speedMassima);
	}
}
