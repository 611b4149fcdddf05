/*
 * The player's turret: while the left mouse button is held outside the screen-edge dead zones, it
 * places a targeter marker on the ground under the cursor and builds up charge. On each frame with
 * positive charge, Update turns the turret toward the marker and fires once cooldown has run out
 * and the aim is within one degree. Except in rapid-fire, firing also waits for the button to be
 * released. Fire plays a sound, sets the cooldown and spawns one or three projectiles, whose type
 * comes from projSelect and whose strength comes from the charge. Special projectiles use up
 * secondaryAmmo, and at zero the turret falls back to regular shots. LateUpdate animates barrel
 * layout changes, flashes at low life and ends the game at zero life, while KilledEnemy scores
 * combos and spawns upgrades.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cannon : MonoBehaviour {
	public int life = 1000;
	public Transform explosionPrefab;


	private levelStatus levelStats;
	public  bool destroyed;

		public cameraMovement cameraScript;
		
		
		private float dangerFlashTime;
		private bool dangerFlashColour = false;
		
		private  Transform tForm;
		private  Transform leftCannon;
		private  Transform rightCannon;
		
			public float rotateSpeed = 800;	//Degrees per second
			
			public Transform targeterPrefab;//Sphere Prefab for targeter shadow
			private  Transform targeter; //Instance of the targeter, for the main cannon
			
			private targeterScript tScript; //references to child transforms of targeter
			
			private Quaternion leftCannonRotation;	//specific target for manually rotated cannons (multishot)
			private Quaternion rightCannonRotation;
			
			public LayerMask touchRayMask;
			
			
			
			private float shootTimeout = 0;	//cannot be fired again until Time.time > shootTimeout.
			//Also restricts the rotation of the cannon while shooting.
			
			//for ignoring clicks near the screen edges, allowing space for GUI and GUI buttons
			private int deadZoneBottom;	
			private int deadZoneTop;
			private int deadZoneRight;
			
			
			public float coolDownTime = 0.5f;		//Cooldown time when firing
			public float coolDownMultishot = 0.675f;	//Cooldown time when firing multishot


			//Used to regulate the firing rate, independent of framerate.
				private float coolDown = 0;	//if coolDown > 0, cannot shoot
			
		
		public  Transform nukePrefab;
		public float chargeRate = 1;
		public float chargePeak = 3;	//charge level required to fire (secondary) projectile
		private float charge = 0;
		
			private float targetDistance;
			
			//Flames around cannon barrels, to indicate charge level
			private Transform flamesTform;
			private float flamesOpacity;
			private float flamesOffset = 0;
			private AudioSource flamesAudio;
			
		public Transform upgradePrefab;
		
		public float maxAmmo = 40;
		public int projSelect = 0;	//0: Regular projectile , 1: Explosive projectile
										//2: Piercing shot , 3: Rapid-Fire, 4: grenadeShot
		public int spreadSelect = 0;	//0: Single, 1: triple, 2: triple, manually-aimed cannons
		
		/// <summary>
		/// Only stored here; nothing in this class reads it.
		/// </summary>
		public int spreadType = 0;
		
		
		/// <summary>
		/// Reset to 0 when secondary ammo runs out; a combo reaching comboAmmo rolls a random
		/// upgrade only while this is 0.
		/// </summary>
		public int secondaryType = 0;
		
		
		public float secondaryAmmo = 0;
		
		
		/// <summary>
		/// Passed to each RandomUpgrade call and replaced by its return value.
		/// </summary>
		private bool lastUpgradeWasProjectile = false;
			
			

		
		//Projectile prefabs.
		public Transform regularPrefab;	
		public Transform explosivePrefab;
		public Transform piercePrefab;
		public Transform rapidPrefab;
		public Transform grenadePrefab;
		public LayerMask pierceLayerMask;
		
		public AudioClip regularSound;
		public AudioClip explosiveSound;
		public AudioClip piercingSound;
		public AudioClip rapidSound;
		
		
		
		
		/**scoring logic**/
		
		public float comboInterval = 1.5f; //maximum time between combo kills
		
		public int comboWeapon = 7;
		public int comboAmmo = 14;
		/// <summary>
		/// Time of the last hit or kill, which opens the window for extending a combo.
		/// </summary>
		private float lastHit;
		private int combo;
		
		public int score = 0;
		
		public string playerName = "Player";
			public Transform pointsTextPrefab;//prefab for floating text
			
			
		/// <summary>
		/// Barrel layout the cannon was last animated into; LateUpdate compares it with
		/// spreadSelect to play each layout change once.
		/// </summary>
		public int animatedSpread = 0;
		
	/// <summary>
	/// Update's aiming block runs only while Time.time is past shootTimeout, so this disables
	/// aiming and charging for waitTime seconds from now.
	/// </summary>
	public virtual void IgnoreShooting (float waitTime) {
		shootTimeout = Time.time + waitTime;
	}	

	public virtual void Awake () {
		tForm  = transform;
		
		GameObject ls = GameObject.FindWithTag("levelStatus");
		if(ls != null) levelStats = ls.GetComponent<levelStatus>();
		
		leftCannon = tForm.Find("Head/Recoil/LeftCannon");
		rightCannon = tForm.Find("Head/Recoil/RightCannon");
		
		flamesTform = tForm.Find("chargingFlames");
		flamesAudio = flamesTform.audio;
		
		// Measured from the top edge, a click counts only if it is closer to the top than this, so
		// a bottom strip 10% of the screen width tall is ignored; an 800x480 screen gives 480 - 80
		// = 400.
		deadZoneBottom = (int)(Screen.height - Screen.width*0.10f);
		// The top strip, 8.5% of the height, is ignored only where x is at or past deadZoneRight,
		// i.e. the top-right corner.
		deadZoneTop    = (int)(Screen.height*0.085f);
		deadZoneRight = (int)(Screen.width*0.82f);
		
		if(PlayerPrefs.HasKey("Player Name") ) playerName = PlayerPrefs.GetString("Player Name");
		
		score = 0;
		cameraScript = GameObject.Find("cameraPivot").GetComponent<cameraMovement>();
		
		// Starts the material white so the low-life flashing in LateUpdate begins from the normal
		// colour.
		gameObject.transform.renderer.sharedMaterial.color = Color.white;
		if(globals.infiniteAmmoEnabled) secondaryAmmo = 99;
	}
	
	public virtual void Update () {
		
		// Fraction of full charge, e.g. charge 1.5 of peak 3 gives 0.5 alpha; charge is negative
		// for a moment after a rapid-fire shot.
		flamesOpacity = charge / chargePeak;
		
		Color fColor = flamesTform.renderer.material.color;
		fColor.a = flamesOpacity;
		flamesTform.renderer.material.color = fColor;
		
		// Flames are hidden and silent at zero or below; otherwise the pitch rises with charge,
		// e.g. charge 3 gives 0.4 + 1.2 = 1.6.
		if(charge <= 0) {
			flamesTform.renderer.enabled = false;
			flamesTform.audio.Stop();
		}
		else {
			flamesTform.renderer.enabled = true;
			if(!flamesTform.audio.isPlaying) flamesTform.audio.Play();
			flamesAudio.pitch = 0.4f + charge*0.4f;
		}
		
		
		// Scrolls the flame texture at up to 5 units per second, scaled by how full the charge is.
		flamesOffset += (-5) * flamesOpacity  *Time.deltaTime;
		if(flamesOffset > 1)
			flamesOffset--;
		Vector2 offset = flamesTform.renderer.sharedMaterial.mainTextureOffset;
		offset.y = flamesOffset;
		flamesTform.renderer.sharedMaterial.mainTextureOffset = offset;
		//	Is the mouse button being held down, and have we waited long enough since last shoot?
		if (Input.GetMouseButton(0) && Time.time > shootTimeout) {
			
			//ignore click on dead zone 
			if(Screen.height - Input.mousePosition.y < deadZoneBottom
				&& (Screen.height - Input.mousePosition.y > deadZoneTop || Input.mousePosition.x < deadZoneRight)) {

			if(!destroyed) {
				//Aim the cannon each step while the button is being held.

			// Generate a ray from the cursor position

			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		

			// Determine the point of intersection between the cursor and the ground.
			RaycastHit hit;
			// Just in case.
			if(!Physics.Raycast (ray, out hit, 2000, touchRayMask))   hit.point = Vector3.Scale(ray.GetPoint(2000),  new Vector3(1,0,1));
			
			
			// When the raycast misses, hit.point is the ray's point 2000 units out flattened to y
			// = 0; the marker sits one unit above the chosen point.
			Vector3 hitPoint = hit.point + new Vector3(0,1,0);
			// A marker is created on the first aim and again after every non-rapid shot, because
			// ShootProjectile drops the reference for every type except rapid-fire.
			if(targeter == null) {
				targeter = Instantiate(targeterPrefab, hitPoint, Quaternion.identity) as Transform;
				tScript = targeter.GetComponent<targeterScript>();
					}
			
			targetDistance = Vector3.Distance(hitPoint, tForm.position);
				
			// The triple manually-aimed layout needs separate marks for the side cannons; every
			// other layout uses one point.
			if(spreadSelect == 2) tScript.SetSpread(hitPoint, targetDistance, tForm);
			else tScript.SetSingle(hitPoint, targetDistance);
			
			// Charge grows only while aiming, capped at chargePeak; with rate 1 and peak 3 it is
			// full after 3 seconds held.
			charge += chargeRate*Time.deltaTime;
			if(charge > chargePeak) charge = chargePeak;
			}
			}
		}
		// After a rapid-fire shot, charge is -0.34 * chargeRate and climbs back to zero at
		// chargeRate per second, about 0.34 s, whether or not the button is held; turning and
		// firing below wait until aiming makes it positive again.
		if(charge < 0) {
			charge += chargeRate*Time.deltaTime;
			if(charge > 0) charge = 0;
		}
		
		// Turning and auto-firing happen only with positive charge, so at least one frame of
		// aiming must precede a shot.
		if(charge > 0) {
			
		if(targeter != null) {
			//Rotate the cannon each frame until pointed at target
			Vector3 lookDirection = Vector3.Scale(targeter.position - tForm.position, new Vector3(1,0,1));
			Quaternion finalRotation = Quaternion.LookRotation(lookDirection);
			
			//Multiple cannons have different required rotations to hit a single point.
			if(spreadSelect == 2 && tScript != null) {
				Vector3 left = Vector3.Scale((tScript.GetLeft().position - leftCannon.position), new Vector3(1,0,1));
				Vector3 right = Vector3.Scale((tScript.GetRight().position - rightCannon.position), new Vector3(1,0,1));
				
				// Stored as offsets from the main direction and applied to the side cannons as
				// local rotations in LateUpdate.
				leftCannonRotation = Quaternion.FromToRotation(lookDirection, left);
				rightCannonRotation = Quaternion.FromToRotation(lookDirection, right);
			}
			
			// Turns at most rotateSpeed degrees per second; at 800 a half turn takes 0.225 s.
			tForm.rotation = Quaternion.RotateTowards(tForm.rotation, finalRotation, rotateSpeed*Time.deltaTime);
			
			//Shoot automatically if not shooting and pointed at the target;
			
			if((coolDown <=0) && Quaternion.Angle(finalRotation, tForm.rotation) < 1 )
				{
					// Non-rapid shots fire on the frame the button is up; rapid-fire keeps firing
					// while held, whenever cooldown and aim allow.
					if(projSelect == 3 || !Input.GetMouseButton(0))
							Fire();
				}
		}
		}
		// Clearing charge every frame after destruction keeps the turning and firing block from
		// running.
		if(destroyed) charge = 0;
		// Counts down by frame time and may end slightly below zero, which still satisfies the
		// coolDown <= 0 check.
		if(coolDown > 0) coolDown -= Time.deltaTime;
	}
	public virtual void LateUpdate () {
		
		// Each change from one layout to another plays its transition clip once and then records
		// the new layout; a pair with no case, such as an out-of-range spreadSelect, is checked
		// again every frame.
		if(animatedSpread != spreadSelect){
			switch(animatedSpread) {
				case 0:
					switch(spreadSelect) {
						case 1:
						AnimateCannon("openWide");
						animatedSpread = spreadSelect;
							break;
						case 2:
						AnimateCannon("openSpread");
						animatedSpread = spreadSelect;
							break;
						default:
							break;
						}
						break;
				
				case 1:
						switch(spreadSelect) {
						case 0:
						AnimateCannon("closeWide");
						animatedSpread = spreadSelect;
							break;
						case 2:
						AnimateCannon("openSpread");
						animatedSpread = spreadSelect;
							break;
						default:
							break;
						}
						break;
				
				case 2:
						switch(spreadSelect) {
						case 0:
						AnimateCannon("closeSpread");
						animatedSpread = spreadSelect;
							break;
						case 1:
						AnimateCannon("openWide");
						animatedSpread = spreadSelect;
							break;
						default:
							break;
						}
						break;		
				
				}
		
	}
		
		//manually rotate the multishot cannons to each target.
		else if (spreadSelect == 2 && tScript != null) {
			// Runs in LateUpdate, after animation has posed the barrels for the frame, and only on
			// frames that started no layout change.
			leftCannon.localRotation = leftCannonRotation;
			rightCannon.localRotation = rightCannonRotation;
		}
		
		// At life 200 or below the cannon alternates red for 0.3 s and white for 0.7 s;
		// dangerFlashColour true means the next switch is to red.
		if(life <= 200 && !destroyed && Time.time > dangerFlashTime) {
			if(dangerFlashColour){dangerFlashColour = false;
					transform.renderer.sharedMaterial.color = Color.red;
					dangerFlashTime = Time.time + 0.3f;
					}
			else {
				dangerFlashColour = true;
				transform.renderer.sharedMaterial.color = Color.white;
				dangerFlashTime = Time.time + 0.7f;
				
			}
		}
		
		// The destroyed flag makes the explosion and GameOver(0) happen once.
		if(life <= 0 && !destroyed) {
			Instantiate(explosionPrefab, tForm.position, tForm.rotation);
			destroyed = true;
			if(levelStats != null) levelStats.GameOver(0);
}
}
		//plays an animation on the main cannon's animation component
	
	
public virtual void AnimateCannon(string anim) {
	
	
	// Rewinding first makes the clip restart from its beginning even if it is already playing.
	tForm.animation.Rewind(anim);
	tForm.animation.Play(anim);
}



	/// <summary>
	/// Grenades reuse the explosive sound; an unknown projSelect plays nothing.
	/// </summary>
	public virtual void Fire() {
		switch(projSelect) {
			case 0: audio.clip = regularSound;
					audio.Play();
				break;
			case 1: audio.clip = explosiveSound;
					audio.Play();
				break;
			case 2: audio.clip = piercingSound;
					audio.Play();
				break;
			case 3: audio.clip = rapidSound;
					audio.Play();
				break;
			case 4: audio.clip = explosiveSound;
					audio.Play();
				break;
			default:
				break;
		}
		
		
		// Since SubAmmo switches projSelect to 0 when ammo runs out, later shots in a volley can
		// become regular; with 2 ammo of a 1-cost type both side cannons get the special shot, and
		// with 1 ammo only the main cannon does.
		if(spreadSelect > 0) {
			coolDown = coolDownMultishot;
			if(secondaryAmmo>=2) {
				ShootProjectile(leftCannon);
				ShootProjectile(rightCannon);
				ShootProjectile(tForm);
			}
			else  {
				ShootProjectile(tForm);
				ShootProjectile(leftCannon);
				ShootProjectile(rightCannon);
			}
		}
		else {
			coolDown = coolDownTime;
			ShootProjectile(tForm);
		}
		
		switch(spreadSelect) {
			case 0: AnimateCannon("blastStandard");
				break;
			case 1: AnimateCannon("blastWide");
				break;
			case 2: AnimateCannon("blastSpread");
				break;
		}
		
		// Rapid-fire shortens the cooldown, e.g. 0.5 becomes 0.175, and sets charge negative so
		// Update waits for it to recover.
		if(projSelect == 3) {
			coolDown *= 0.35f;
			charge = -0.34f*chargeRate;
		}
		else	charge = 0;
		// With infinite ammo, secondary ammo is refilled and the score is held at 0 after every
		// shot.
		if(globals.infiniteAmmoEnabled) {
			secondaryAmmo = 99;
			score = 0;
		}
	}
	
	/// <summary>
	/// Only rapid-fire keeps the current targeter; other types drop the reference so aiming creates
	/// a new marker.
	/// </summary>
	public virtual void ShootProjectile(Transform gun) {
		switch(projSelect) {
			case 0:	ShootRegular(gun);
					targeter = null;
					break;
			case 1: ShootExplosive(gun);
					targeter = null;
					break;
			case 2: ShootPiercing(gun);
					targeter = null;
					break;
			case 3: ShootRapid(gun);
					break;
			case 4: ShootGrenade(gun);
					targeter = null;
					break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Running out reverts to the regular projectile and clears secondaryType, while the ammo never
	/// stays below zero.
	/// </summary>
	public virtual void SubAmmo (float amount) {
		secondaryAmmo -= amount;
	if (secondaryAmmo<=0) {
		secondaryAmmo = 0;
		projSelect = 0;
		secondaryType = 0;
		}
	
	}
	/// <summary>
	/// Never raises secondaryAmmo past maxAmmo.
	/// </summary>
	public virtual void AddAmmo (float amount) {
		secondaryAmmo += amount;
	if (secondaryAmmo > maxAmmo) {
		secondaryAmmo = maxAmmo;
		}
	}
	/// <summary>
	/// Adds only when ammo is at or below limit, then caps at both limit and maxAmmo; e.g. ammo 8,
	/// amount 5, limit 10 gives 10.
	/// </summary>
	public virtual void AddAmmo (float amount, float limit) {
	if (secondaryAmmo <= limit) {
		secondaryAmmo += amount;
		if (secondaryAmmo > limit) secondaryAmmo = limit;
		if (secondaryAmmo > maxAmmo) secondaryAmmo = maxAmmo;
		}
		
	}
	
	public virtual void ShootRegular(Transform gun) {
		// Each gun transform needs a child named barrelTip; regular shots get the raw charge,
		// other types get 1 + charge.
		regularShot instance = (Instantiate(regularPrefab, gun.Find("barrelTip").transform.position, gun.rotation) as Transform).GetComponent<regularShot>();
			instance.charge = charge;
	}
	
	public virtual void ShootExplosive(Transform gun) {
		Transform shot = Instantiate(explosivePrefab, gun.Find("barrelTip").transform.position, gun.rotation) as Transform;
		explosiveShot instance = shot.GetComponent<explosiveShot>();
		
		instance.charge = 1 + charge;
		
		SubAmmo(1);
	}
	
	public virtual void ShootPiercing(Transform gun) {
		Transform barrel = gun.Find("barrelTip").transform;
		Transform shot = Instantiate(piercePrefab, barrel.position, gun.rotation) as Transform;
		piercingShot instance = shot.GetComponent<piercingShot>();
		
		//converting barrel to ray for raycast.
		Ray ray = new Ray(barrel.position, gun.forward);
			RaycastHit hit;
		// On a hit within 1000 units on pierceLayerMask, the beam length is the distance to it;
		// otherwise the prefab's own length stands.
		if(Physics.Raycast(ray, out hit, 1000, pierceLayerMask))
		 	instance.length = hit.distance;
		instance.charge = 1 + charge;
		
		SubAmmo(1);
	}
	
	public virtual void ShootRapid (Transform gun) {
		Instantiate(rapidPrefab, gun.Find("barrelTip").transform.position, gun.rotation);

		// At 0.265 per projectile, one ammo covers about 3.8 single shots, and a three-barrel
		// volley costs 0.795.
		SubAmmo(0.265f);
	}
	
	public virtual void ShootGrenade (Transform gun) {
		grenadeShot instance = (Instantiate(grenadePrefab, gun.Find("barrelTip").transform.position, gun.rotation) as Transform).GetComponent<grenadeShot>();
		
			instance.charge = 1 + charge;
			// Relies on tScript, which is set the first time the player aims.
			instance.SetDistance(tScript.GetDistance());
		
		SubAmmo(1);
	}
	
	
	//Drops a nuclear bomb.
	public virtual void DropNuke()   {	
		// Spawned at the turret's position; firing it uses up the current charge.
		Instantiate(nukePrefab, tForm.position, Quaternion.identity);
		charge = 0;
	}
	
	/// <summary>
	/// Refreshes the combo window without raising the combo.
	/// </summary>
	public virtual void HitEnemy() {
		lastHit = Time.time;
	}
		
	public virtual void KilledEnemy(int points, Vector3 location) {
		// A kill within comboInterval of the last hit or kill extends the combo, otherwise it
		// restarts at 1; points are multiplied by the combo, so the third quick 100-point kill
		// adds 300.
		if(Time.time < lastHit + comboInterval)combo++;
		else combo = 1;
		lastHit = Time.time;
		score = score + combo * points;
		
		Transform pointsText = Instantiate(pointsTextPrefab, location, Quaternion.identity) as Transform;
		pointsGui pointsGuiScript = pointsText.GetComponent<pointsGui>();
		pointsGuiScript.Initialize(combo, comboWeapon);
		
		Transform newUpgrade; //instance of upgrade prefab
		
		//Spawn projectile/ammo upgrades at certain combo levels
		if (combo == comboWeapon) {
				// At comboWeapon kills, a random upgrade is spawned.
				newUpgrade = Instantiate(upgradePrefab, location, Quaternion.identity) as Transform;
				lastUpgradeWasProjectile = newUpgrade.GetComponent<upgrade>().RandomUpgrade(lastUpgradeWasProjectile);
		}
		else if (combo == comboAmmo) {
				newUpgrade = Instantiate(upgradePrefab, location, Quaternion.identity) as Transform;
				// The comboAmmo upgrade is spawned as is, and its random roll is made only when
				// secondaryType is 0.
				if(secondaryType ==0) lastUpgradeWasProjectile = newUpgrade.GetComponent<upgrade>().RandomUpgrade(lastUpgradeWasProjectile);
				// Restarting the combo lets both thresholds be reached again in one long chain.
				combo = 1;
		}
	}
}
