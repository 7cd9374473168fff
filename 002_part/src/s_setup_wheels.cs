using UnityEngine;
/// <summary>
/// Copies one set of Inspector values onto four WheelColliders at Start, so all wheels behave
/// alike.
/// </summary>
[System.Serializable]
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
	public virtual void Start () {
			   // Exactly four wheels. wheel needs at least four entries or Start throws
			   // IndexOutOfRange, and later entries are left untouched.
			   n = 0;
	while (n < 4) {
			   wheel[n].mass = massa;
			   wheel[n].radius = raggio;
	wheel[n].suspensionDistance = suspDist;
			   
			   // suspensionSpring returns a JointSpring struct copy, so each field is set on the
			   // copy and assigned back. Rereading first keeps the fields set earlier.
			   JointSpring forSuspensionSpring00 = wheel[n].suspensionSpring;
			   forSuspensionSpring00.spring = suspSpringSpring;
			   wheel[n].suspensionSpring = forSuspensionSpring00;
			   
			   JointSpring forSuspensionSpring01 = wheel[n].suspensionSpring;
			   forSuspensionSpring01.damper = suspSpringDamper;
			   wheel[n].suspensionSpring = forSuspensionSpring01;
			   
			   JointSpring forSuspensionSpring02 = wheel[n].suspensionSpring;
			   forSuspensionSpring02.targetPosition = suspSpringTargetPos;
			   wheel[n].suspensionSpring = forSuspensionSpring02;
	 		// -------- fine suspension spring

			// -------- avanti
			WheelFrictionCurve forwardFriction00 = wheel[n].forwardFriction;
			// WheelFrictionCurve is also a struct, so the same read, change and write-back pattern
			// applies to both friction curves.
			forwardFriction00.extremumSlip = fowFriExtremumSlip;
			wheel[n].forwardFriction = forwardFriction00;

			WheelFrictionCurve forwardFriction01 = wheel[n].forwardFriction;
			forwardFriction01.extremumValue = fowFriExtremusValue;
			wheel[n].forwardFriction = forwardFriction01;
			
			WheelFrictionCurve forwardFriction02 = wheel[n].forwardFriction;
			forwardFriction02.asymptoteSlip = fowFriAsymptoteSlip;
			wheel[n].forwardFriction = forwardFriction02;

			WheelFrictionCurve forwardFriction03 = wheel[n].forwardFriction;
			forwardFriction03.asymptoteValue = fowFriAsymptoteValue;
			wheel[n].forwardFriction = forwardFriction03;
			
			WheelFrictionCurve forwardFriction04 = wheel[n].forwardFriction;
			forwardFriction04.stiffness = fowFriStiffness;
			wheel[n].forwardFriction = forwardFriction04;
			// -------- fine avanti
			
			// -------- lato
			WheelFrictionCurve sidewaysFriction00 = wheel[n].sidewaysFriction;
			sidewaysFriction00.extremumSlip = sideFriExtremumSlip;
			wheel[n].sidewaysFriction = sidewaysFriction00;

			WheelFrictionCurve sidewaysFriction01 = wheel[n].sidewaysFriction;
			sidewaysFriction01.extremumValue = sideFriExtremusValue;
			wheel[n].sidewaysFriction = sidewaysFriction01;
			
			WheelFrictionCurve sidewaysFriction02 = wheel[n].sidewaysFriction;
			sidewaysFriction02.asymptoteSlip = sideFriAsymptoteSlip;
			wheel[n].sidewaysFriction = sidewaysFriction02;

			WheelFrictionCurve sidewaysFriction03 = wheel[n].sidewaysFriction;
			sidewaysFriction03.asymptoteValue = sideFriAsymptoteValue;
			wheel[n].sidewaysFriction = sidewaysFriction03;
			
			WheelFrictionCurve sidewaysFriction04 = wheel[n].sidewaysFriction;
			sidewaysFriction04.stiffness = sideFriStiffness;
			wheel[n].sidewaysFriction = sidewaysFriction04;
			// -------- fine lato
			
			
			n++;
		}

			 
	}
}
