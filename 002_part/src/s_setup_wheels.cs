using UnityEngine;
/// <summary>
/// Copies one set of Inspector values onto four WheelColliders at Start, so all wheels behave
/// alike.
/// </summary>
public class s_setup_wheels : MonoBehaviour {
	 // =============== aste
		 
		public WheelCollider[] wheel; 
		 
	     /// <summary>
	     /// Each value below is written unchanged to every wheel, replacing what the collider had
	     /// in the editor.
	     /// </summary>
	     public float massa;
		 // raggio della circonferenza di rotazione della ruota
		 public float raggio;
		 // distanza da percorrere sotto terra
		 public float suspDist;
		 
		 //  ------ molle sospensioni
		 // stiffness della molla
		 public float suspSpringSpring;
		 // quanto la molla vibra
		 public float suspSpringDamper;
		 /// <summary>
		 /// Used as the spring's targetPosition, a fraction of suspDist from 0 to 1.
		 /// </summary>
		 public float suspSpringTargetPos;
		 //  ------ fine molle sospensioni
		 

		 
		 // ----------- avanti 
		 //  punto parabola di frizione
		 public float fowFriExtremumSlip;
		 //  punto parabola di frizione
		 public float fowFriExtremusValue;
		 //  punto parabola di frizione
		 public float fowFriAsymptoteSlip;
		 //  punto parabola di frizione
		 public float fowFriAsymptoteValue;
		 // stiffness parabola (più gomma c'è)
		 public float fowFriStiffness;
		
		 // ----------- lato
		 //  punto parabola di frizione
		 public float sideFriExtremumSlip;
		 //  punto parabola di frizione
		 public float sideFriExtremusValue;
		 //  punto parabola di frizione
		 public float sideFriAsymptoteSlip;
		 //  punto parabola di frizione
		 public float sideFriAsymptoteValue;
		 // stiffness parabola (più gomma c'è)
		 public float sideFriStiffness;		 
		 
	    // =============== fine aste
	    

	// set up di tutte e 4 le wheels
	private int n=0;
	public void Start () {
			   // Exactly four wheels. wheel needs at least four entries or Start throws
			   // IndexOutOfRange, and later entries are left untouched.
			   n = 0;
	while (n < 4) {
			   wheel[n].mass = massa;
			   wheel[n].radius = raggio;
	wheel[n].suspensionDistance = suspDist;
			   
			   // suspensionSpring returns a JointSpring struct copy, so its fields are set on the
			   // copy and assigned back.
			   JointSpring suspensionSpring = wheel[n].suspensionSpring;
			   suspensionSpring.spring = suspSpringSpring;
			   suspensionSpring.damper = suspSpringDamper;
			   suspensionSpring.targetPosition = suspSpringTargetPos;
			   wheel[n].suspensionSpring = suspensionSpring;
	 		// -------- fine suspension spring

			// -------- avanti
			WheelFrictionCurve forwardFriction = wheel[n].forwardFriction;
			// WheelFrictionCurve is also a struct, so the same read, change and write-back pattern
			// applies to both friction curves.
			forwardFriction.extremumSlip = fowFriExtremumSlip;
			forwardFriction.extremumValue = fowFriExtremusValue;
			forwardFriction.asymptoteSlip = fowFriAsymptoteSlip;
			forwardFriction.asymptoteValue = fowFriAsymptoteValue;
			forwardFriction.stiffness = fowFriStiffness;
			wheel[n].forwardFriction = forwardFriction;
			// -------- fine avanti
			
			// -------- lato
			WheelFrictionCurve sidewaysFriction = wheel[n].sidewaysFriction;
			sidewaysFriction.extremumSlip = sideFriExtremumSlip;
			sidewaysFriction.extremumValue = sideFriExtremusValue;
			sidewaysFriction.asymptoteSlip = sideFriAsymptoteSlip;
			sidewaysFriction.asymptoteValue = sideFriAsymptoteValue;
			sidewaysFriction.stiffness = sideFriStiffness;
			wheel[n].sidewaysFriction = sidewaysFriction;
			// -------- fine lato
			
			
			n++;
		}

			 
	}
}
