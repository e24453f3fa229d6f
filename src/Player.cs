/*
 * Runs a first-person player who shoots enemies, waters and harvests crops, and buys from shops.
 * Update stops while time is paused or health is at or below zero; otherwise it runs movement,
 * camera look, equipment swapping, shooting, watering, interaction and activity progress in that
 * order each frame. The fields `activity` and `activityDelta` hold the state they share: interact
 * starts a timed activity only when `activity` is 0, and doActivity counts it down and applies its
 * result. Shooting, watering and interaction each cast a ray from the screen centre, sort the hits
 * by distance and skip the player's own collider. Other components call giveDamage and givePoints.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
    public Camera mainCamera;
    public CharacterController characterController;
    public Settings settings;
    public GameObject impactEffect;
    public GameObject hurtImpact;
    public HUD hud;
    public GameObject waterEffect;
    public Color hurtColor;
    public Menu menu;
	public GameObject soundSpotPrefab;
	public AudioClip[] hitSounds;
	public AudioSource audioSource;
	public AudioClip gunSound;
	public AudioClip reloadSound;
    public AudioClip waterSound;
    public AudioClip buySound;
    public AudioClip plantSound;
    public AudioClip harvestSound;
    public AudioClip bulletImpactSound;
    public AudioClip refillSound;
    public AudioClip emptyGun;

    [Header("Properties")]
    public float cameraHeightOffset;
    public float moveVelocity;
    /// <summary>
    /// Update does nothing once this reaches zero, and giveDamage clamps it there.
    /// </summary>
    public int health;
    //Movement velocity while performing an activity, like shooting or watering
    public float moveActivityVelocity;
    public int points;
    public int seedType; //0, 1
    public int seedCount;
    public Gun gun;
    /// <summary>
    /// Start fills this from gun.magSize. A finished reload pours it back into the reserve before
    /// drawing a new magazine.
    /// </summary>
    public int gunMagAmmo;
    public int gunReserveAmmo;
    /// <summary>
    /// One unit is spent per successful pour. A well sets it to 10 rather than adding to it.
    /// </summary>
    public int wateringCanAmmo;
    public int equipIndex; //0 = gun, 1 = watering can

    /// <summary>
    /// Accumulated yaw (x) and pitch (y) in degrees. Only the pitch is clamped.
    /// </summary>
    private Vector2 cameraDelta;
    /// <summary>
    /// Seconds of immunity left after a hit. It can go negative, which counts as expired.
    /// </summary>
    private float invincibleDelta;
    private int activity; //0 nothing, 1 planting, 2 harvesting, 3 unlocking, 4 refilling, 5 reloading, 6 refilling watering can
    /// <summary>
    /// Countdown in seconds for the current activity. Its starting value is set where the activity
    /// begins.
    /// </summary>
    private float activityDelta;
    private Crop activeCrop;
    private Shop activeShop;
    /// <summary>
    /// Cooldown after a purchase or well refill; shops and wells give no prompt until it reaches
    /// zero.
    /// </summary>
    private float blockDelta;
    private float gunFireDelta;
    private float wateringCanFireDelta;
    /// <summary>
    /// Swap time left while equipIndex is -1.
    /// </summary>
    private float toggleDelta;
    /// <summary>
    /// Item that the current swap will equip when toggleDelta runs out.
    /// </summary>
    private int targetEquipIndex;
    private WaterWell activeWell;

    void Start()
    {
	    hud.setEquipmentName(gun.gunName);
	    // Start fills only the magazine; gunReserveAmmo keeps its configured value.
	    gunMagAmmo = gun.magSize;
	    hud.reloadGun(false);
	    hud.reloadWateringCan(true);
    }

	void Update() {
        //Pause
        if (Time.timeScale == 0 || health <= 0)
            return;

        // Both timers are tested with <= 0 elsewhere, so letting them run negative is harmless.
        invincibleDelta -= Time.deltaTime;
        blockDelta -= Time.deltaTime;

        // move reads the camera yaw that look set on the previous frame.
        move();
        look();
        toggle();
        shoot();
        water();
        interact();
        doActivity();
    }

    void look() {
        Vector2 cameraDeltaThisFrame;
        // With sensitivity 3, a Mouse Y axis value of 2 adds 6 degrees of pitch.
        cameraDeltaThisFrame.x = Input.GetAxis("Mouse X") * settings.mouseLookSensitivity;
        cameraDeltaThisFrame.y = Input.GetAxis("Mouse Y") * settings.mouseLookSensitivity;

        cameraDelta.x = cameraDelta.x + cameraDeltaThisFrame.x;
        // The ±89 clamp keeps the view from flipping over at straight up or down. Yaw is left
        // unbounded.
        cameraDelta.y = Mathf.Clamp(cameraDelta.y + cameraDeltaThisFrame.y, -89f, 89f);

        Vector3 cameraPosition = transform.position;
        cameraPosition = cameraPosition + new Vector3(0, cameraHeightOffset, 0);

        Vector3 cameraRotation;
        // Pitch is negated because positive x rotation in Unity tilts the view downward. Roll is
        // kept from the camera's current z.
        cameraRotation.x = -cameraDelta.y;
        cameraRotation.y = cameraDelta.x;
        cameraRotation.z = mainCamera.transform.eulerAngles.z;

        mainCamera.transform.position = cameraPosition;
        mainCamera.transform.eulerAngles = cameraRotation;
    }

	void move() {
		//Basic movement
		Vector3 directionalInput;
		directionalInput.x = Input.GetAxisRaw("Horizontal");
		directionalInput.y = 0;
		directionalInput.z = Input.GetAxisRaw("Vertical");
		// Input (1,0,1) has magnitude about 1.414 and becomes about (0.707,0,0.707), so diagonal
		// movement is no faster.
		if (directionalInput.magnitude > 1) {
			directionalInput.Normalize ();
		}

		// Uses yaw only, so looking up or down does not change ground speed.
		Vector3 lookRef = Utility.eulerToDirection(0f, mainCamera.transform.eulerAngles.y);
		// Maps input x onto the camera's right and input z onto its level forward.
		Vector3 movement = Utility.projectionTranslate (Vector3.zero, lookRef, directionalInput);
		float velocity = activity == 0 ? moveVelocity : moveActivityVelocity;
		Vector3 motion = movement * velocity * Time.deltaTime;

		characterController.Move (motion);

		// With moveVelocity 5, moveActivityVelocity 2 and full input during an activity, the bob
		// amount is 0.4.
		hud.bobGun (velocity / moveVelocity * movement.magnitude);
	}

    void toggle() {
        // Refilling at a well sets equipIndex itself, so swapping is blocked then.
        if (activity == 6)
            return;

        toggleDelta -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Q)) {
            if (equipIndex == 0) {
                targetEquipIndex = 1;
                equipIndex = -1;
                toggleDelta = 0.5f;
                hud.reloadGun(true);
            } else if (equipIndex == 1) {
                targetEquipIndex = 0;
                equipIndex = -1;
                toggleDelta = 0.5f;
                hud.reloadWateringCan(true);
            } else if (equipIndex == -1) {
                // Pressing Q again mid-swap reverses it. With 0.2 s left the reversal needs 0.3 s,
                // the time already spent.
                toggleDelta = 0.5f - toggleDelta;
                if (targetEquipIndex == 0) {
                    targetEquipIndex = 1;
                    hud.reloadWateringCan(true);
                } else if (targetEquipIndex == 1) {
                    targetEquipIndex = 0;
                    hud.reloadGun(true);
                }
            }
        }

        // Completes the swap. The fire cooldowns are reset so the new item can be used at once.
        if (equipIndex == -1 && toggleDelta <= 0) {
            equipIndex = targetEquipIndex;
            if (equipIndex == 0) {
                hud.setEquipmentName(gun.gunName);
                gunFireDelta = 0;
                hud.reloadGun(false);
            } else if (equipIndex == 1) {
                hud.setEquipmentName("Watering Can");
                wateringCanFireDelta = 0;
                hud.reloadText.gameObject.SetActive(false);
                hud.reloadWateringCan(false);
            }
        }
    }

	/// <summary>
	/// Spawns a copy of soundSpotPrefab at pos and plays the clip there. The copy is not destroyed
	/// here.
	/// </summary>
	void createSoundSpot(AudioClip clip, Vector3 pos) {
		GameObject soundSpotObject = Instantiate (soundSpotPrefab);
		soundSpotObject.SetActive (true);
		soundSpotObject.transform.position = pos;
		SoundSpot soundSpot = soundSpotObject.GetComponent<SoundSpot> ();
		soundSpot.audioSource.clip = clip;
		soundSpot.audioSource.Play ();
	}

	/// <summary>
	/// Reuses the player's single AudioSource, so each call replaces whatever clip it was playing.
	/// </summary>
	void playSound(AudioClip clip) {
		audioSource.clip = clip;
		audioSource.Play ();
	}

    void shoot() {
        if (equipIndex != 0)
            return;
        gunFireDelta -= Time.deltaTime;

        // Cast to float to avoid integer division. With magSize 10 and 3 rounds, 0.3 shows the
        // hint if reserve remains and the player is idle.
        hud.reloadText.gameObject.SetActive(((float)gunMagAmmo / gun.magSize) <= 0.3f && gunReserveAmmo > 0 && activity == 0);
        //Shoot
        if (gunMagAmmo > 0 && gunFireDelta <= 0 && Input.GetMouseButtonDown(0)) {
            gunMagAmmo--;
            gunFireDelta = gun.fireRate;
            Ray ray = mainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
            createBullet(ray);
            hud.showGunFlare();
            hud.joltGun();
			createSoundSpot (gunSound, transform.position);
            // doActivity cancels a reload on a click only while rounds remain, so a shot that
            // empties the magazine clears the reload here instead.
            if (gunMagAmmo <= 0 && activity == 5)
                 activity = 0;
        //Reload
        } else if (gunMagAmmo < gun.magSize && gunReserveAmmo > 0 && activity == 0) {
            // A reload starts only when no shot fired this frame. It is triggered by R, or by a
            // click on an empty magazine.
            if (Input.GetKeyDown(KeyCode.R) || (Input.GetMouseButtonDown(0) && gunMagAmmo <= 0)) {
                activity = 5;
                activityDelta = gun.reloadTime;
                hud.reloadGun(true);
				playSound (reloadSound);
            }
        }

        // A click that starts a reload has already set activity to 5, so this sound plays only
        // when both the magazine and the reserve are empty.
        if (gunMagAmmo <= 0 && Input.GetMouseButtonDown(0) && activity == 0) {
            playSound(emptyGun);
        }
    }

    void water() {
        if (equipIndex != 1)
            return;
        wateringCanFireDelta -= Time.deltaTime;
        // Ammo and the 0.5 s cooldown are spent only when createWater accepts the surface.
        if (wateringCanFireDelta <= 0 && Input.GetMouseButtonDown(0)) {
            if (wateringCanAmmo > 0) {
                Ray ray = mainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
                if (createWater(ray)) {
                    wateringCanAmmo--;
                    wateringCanFireDelta = 0.5f;
                    hud.tiltWateringCan();
                }
            } else {
                hud.showMessage("Refill watering can at a well", 2f);
            }
        }
    }

    void createBullet(Ray ray) {
	    // RaycastAll has no range limit here and its hits come unordered, hence the sort.
	    RaycastHit[] hits = Physics.RaycastAll (ray)
		    .OrderBy((RaycastHit h) => {
			    return h.distance;
		    }).ToArray ();

	    if (hits.Length > 0) {
		    RaycastHit hit = hits [0];
		    // Skips the player's own collider once. If it is the only hit, it is used as the
		    // target.
		    if (hit.collider.gameObject == this.gameObject && hits.Length > 1) {
			    hit = hits [1];
		    }

		    GameObject impact = Instantiate (impactEffect);
		    impact.SetActive (true);
		    impact.transform.position = hit.point;
		    impact.transform.eulerAngles = Utility.directionToEuler (hit.normal);
		    Destroy (impact, 0.5f);

		    // The Enemy is looked up on parents, but the Hitbox must sit on the collider that was
		    // hit.
		    Enemy enemy = hit.collider.gameObject.GetComponentInParent<Enemy> ();

		    if (enemy != null) {
			    Hitbox hitbox = hit.collider.gameObject.GetComponent<Hitbox> ();
			    // Damage by part: head 85, torso 25, anything else 20.
			    if (hitbox.part == Hitbox.Part.Head) {
				    enemy.giveDamage (85);
			    } else if (hitbox.part == Hitbox.Part.Torso) {
				    enemy.giveDamage (25);
			    } else {
				    enemy.giveDamage (20);
			    }

			    // Enemy hits tint the impact particles with hurtColor instead of playing the
			    // surface impact sound.
			    ParticleSystem.MainModule main = impact.GetComponent<ParticleSystem> ().main;
			    main.startColor = hurtColor;
		    } else {
			    createSoundSpot (bulletImpactSound, hit.point);
		    }
	    }
    }

    bool createWater(Ray ray) {
        // Watering reaches at most 5 units.
        RaycastHit[] hits = Physics.RaycastAll(ray, 5f)
        .OrderBy((RaycastHit h) => {
            return h.distance;
        }).ToArray();

        if (hits.Length > 0) {
            RaycastHit hit = hits[0];
            if (hit.collider.gameObject == gameObject && hits.Length > 1) {
                hit = hits[1];
            }

			// Accepts a surface only if its normal's y is positive and above the signed x and z
			// components. The point must also lie at least 0.25 below the camera.
			if (hit.normal.y > 0f && hit.normal.y > hit.normal.x && hit.normal.y > hit.normal.z && hit.point.y < mainCamera.transform.position.y - 0.25f) {
				GameObject water = Instantiate(waterEffect);
				water.SetActive(true);
				water.transform.position = hit.point;
				water.transform.eulerAngles = Utility.directionToEuler(hit.normal);
				Destroy(water, 7);
				createSoundSpot(waterSound, hit.point);

                // The Crop must be on the hit collider itself, unlike interact, which also
                // searches parents.
                Crop crop = hit.collider.gameObject.GetComponent<Crop>();

                if (crop != null) {
                    crop.water();
                }
                // True tells water() to spend ammo, even if no crop was hit.
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Resolves the centre-screen target, shows prompts and starts timed activities on a Space
	/// press. Holding Space to finish is handled by doActivity. Only runs while idle.
	/// </summary>
	void interact() {
		if (activity != 0)
			return;

		RaycastHit[] hits = Physics.RaycastAll(mainCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f))).OrderBy((RaycastHit h) => {
			return h.distance;
		}).ToArray();

        Crop crop = null;
        Shop shop = null;
        WaterWell well = null;
        Enemy enemy = null;
        if (hits.Length > 0) {
            RaycastHit hit = hits[0];
            if (hit.collider.gameObject == gameObject && hits.Length > 1) {
                hit = hits[1];
            }

            crop = hit.collider.gameObject.GetComponentInParent<Crop>();
            shop = hit.collider.gameObject.GetComponent<Shop>();
            well = hit.collider.gameObject.GetComponent<WaterWell>();
            enemy = hit.collider.gameObject.GetComponentInParent<Enemy>();
        }

        // Shop and well prompts need blockDelta expired and the target within 4 units of the
        // camera.
        if (shop != null && blockDelta <= 0f && Vector3.Distance(mainCamera.transform.position, shop.transform.position) < 4f) {
            if (shop.unlocked) {
                if (points >= shop.refillCost) {
                    // "n0" groups thousands, so 1500 shows as "1,500" in cultures that use commas.
                    hud.showMessage("Press & hold Space to refill " + shop.productName + " [Cost: " + shop.refillCost.ToString("n0") + "]", 0.2f);
                    if (Input.GetKeyDown(KeyCode.Space)) {
                        activity = 4;
                        activityDelta = 0.2f;
                        activeShop = shop;
                    }
                } else {
                    hud.showMessage(shop.productName + " [Cost: " + shop.refillCost.ToString("n0") + "]", 0.5f);
                }
            } else {
                // A locked shop takes a 0.7 s hold to unlock; a refill takes 0.2 s.
                if (points >= shop.unlockCost) {
                    hud.showMessage("Press & hold Space to unlock " + shop.productName + " [Cost: " + shop.unlockCost.ToString("n0") + "]", 0.2f);
                    if (Input.GetKeyDown(KeyCode.Space)) {
                        activity = 3;
                        activityDelta = 0.7f;
                        activeShop = shop;
                    }
                } else {
                    hud.showMessage(shop.productName + " [Cost: " + shop.unlockCost.ToString("n0") + "]", 0.2f);
                }
            }
        }

        // Planting takes 1.5 s and needs seeds; harvesting a ready crop takes 0.5 s. A "Needs
        // watering" note shows up to 5 units away, beyond the 4-unit action range.
        if (crop != null) {
            float distance = Vector3.Distance(mainCamera.transform.position, crop.transform.position);
            if (distance < 4) {
                if (!crop.occupied) {
                    if (this.seedCount <= 0) {
                        hud.showMessage("You need seeds to plant here", 0.2f);
                    } else {
                        string name = "?";
                        if (seedType == 0)
                            name = "Health Seed";
                        else if (seedType == 1)
                            name = "Ammo Seed";
                        hud.showMessage("Press & hold Space to plant " + name, 0.2f);
                        if (Input.GetKeyDown(KeyCode.Space)) {
                            activity = 1;
                            activityDelta = 1.5f;
                            activeCrop = crop;
                        }
                    }
                } else {
                    if (crop.ready) {
                        string cropName = "?";
                        if (crop.cropType == 0)
                            cropName = "Health";
                        else if (crop.cropType == 1)
                            cropName = "Ammo";
                        hud.showMessage("Press & hold Space to harvest " + cropName, 0.2f);
                        if (Input.GetKeyDown(KeyCode.Space)) {
                            activity = 2;
                            activityDelta = 0.5f;
                            activeCrop = crop;
                        }
                    }
                }
            } if (distance < 5 && crop.occupied && !crop.ready && !crop.watered)
                hud.showMessage("Needs watering", 0.2f);
        }

        if (well != null && blockDelta <= 0f && Vector3.Distance(mainCamera.transform.position, well.transform.position) < 4f) {
            hud.showMessage("Press & hold Space to refill watering can", 0.2f);
            if (Input.GetKeyDown(KeyCode.Space)) {
                activity = 6;
                activityDelta = 1.5f;
                activeWell = well;
                // Both items are put away during the refill; doActivity re-equips the can when it
                // finishes.
                equipIndex = -1;
                hud.reloadGun(true);
                hud.reloadWateringCan(true);
                hud.reloadText.gameObject.SetActive(false);
            }
        }

        // Turns red over any enemy, at any distance.
        hud.crosshair.color = enemy != null ? Color.red : Color.white;
    }

    /// <summary>
    /// Each timed activity counts down and ends when Space is released or the player moves more
    /// than 4 units away.
    /// </summary>
    void doActivity() {
        if (activity == 1) {
            activityDelta -= Time.deltaTime;
            float distance = Vector3.Distance(mainCamera.transform.position, activeCrop.transform.position);
            hud.showMessage("Planting...");
            if (!Input.GetKey(KeyCode.Space) || distance > 4)
                activity = 0;
            // The completion check still runs on a frame that cancelled, so releasing Space as the
            // timer runs out still completes.
            if (activityDelta <= 0) {
                activity = 0;
					// The seed is used after plant is called, with the seedType current at
					// completion.
					activeCrop.plant (seedType);
				seedCount--;
				createSoundSpot (plantSound, activeCrop.transform.position);
            }
        } else if (activity == 2) {
            activityDelta -= Time.deltaTime;
            float distance = Vector3.Distance(mainCamera.transform.position, activeCrop.transform.position);
            hud.showMessage("Harvesting...");
            if (!Input.GetKey(KeyCode.Space) || distance > 4)
                activity = 0;
            if (activityDelta <= 0) {
                activity = 0;
					activeCrop.harvest ();
				createSoundSpot (harvestSound, activeCrop.transform.position);
            }
        } else if (activity == 3 || activity == 4) {
            // Shops charge unlockCost on the first purchase and refillCost after, choosing by the
            // unlocked flag at completion.
            activityDelta -= Time.deltaTime;
            float distance = Vector3.Distance(mainCamera.transform.position, activeShop.transform.position);
            if (!Input.GetKey(KeyCode.Space) || distance > 4)
                activity = 0;
            if (activityDelta <= 0) {
                activity = 0;
                hud.showMessage("Purchased " + activeShop.giveAmount + " " + activeShop.productName, 2);
                if (!activeShop.unlocked) {
                    points -= activeShop.unlockCost;
                } else {
                    points -= activeShop.refillCost;
                }
                activeShop.unlocked = true;
                // Buying a different seed type discards the current seeds. Holding 3 health seeds
                // and buying 5 ammo leaves 5 ammo; buying 5 more health would leave 8.
                if (seedType != activeShop.productType)
                    seedCount = 0;
                seedType = activeShop.productType;
                seedCount += activeShop.giveAmount;
                blockDelta = 3f;
                hud.setPoints(points);
				createSoundSpot (buySound, activeShop.transform.position);
            }
        } else if (activity == 5) {
            //Reload
            activityDelta -= Time.deltaTime;
            // Q cancels the reload. toggle has already started the swap this frame, so the gun
            // display is not restored.
            if ((Input.GetMouseButtonDown(0) && gunMagAmmo > 0) || Input.GetKeyDown(KeyCode.Q)) {
                activity = 0;
                if (!Input.GetKeyDown(KeyCode.Q))
                    hud.reloadGun(false);
            }
            if(activityDelta <= 0) {
                activity = 0;
                // Reserve 20, magazine 3, magSize 10 ends as 10 and 13. Reserve 5, magazine 2 ends
                // as 7 and 0.
                gunReserveAmmo += gunMagAmmo;
                gunMagAmmo = Mathf.Min(gunReserveAmmo, gun.magSize);
                gunReserveAmmo -= gunMagAmmo;
                hud.reloadGun(false);
            }
        } else if (activity == 6) {
            //Refill watering can
            activityDelta -= Time.deltaTime;
            // The refill is cancelled like the other activities.
            float distance = Vector3.Distance(mainCamera.transform.position, activeWell.transform.position);
            hud.showMessage("Refilling...");
            if (!Input.GetKey(KeyCode.Space) || distance > 4)
                activity = 0;
            if (activityDelta <= 0) {
                activity = 0;
                blockDelta = 3f;
                // The refill equips the can directly with no swap delay and clears its cooldown.
                wateringCanAmmo = 10;
                equipIndex = 1;
                hud.reloadWateringCan(false);
                hud.setEquipmentName("Watering Can");
                wateringCanFireDelta = 0;
				playSound (refillSound);
            }
        }
    }

    public void giveDamage(int strength) {
        // Hits within 0.5 s of the last one are ignored entirely.
        if(invincibleDelta <= 0) {
            invincibleDelta = 0.5f;
            health -= strength;
            hud.hurt();
			// The int overload of Random.Range excludes its upper bound, so any of the clips can
			// be chosen.
			createSoundSpot (hitSounds [UnityEngine.Random.Range (0, hitSounds.Length)], transform.position);
            GameObject impact = Instantiate(hurtImpact);
            impact.SetActive(true);
            impact.transform.position = transform.position;
            Destroy(impact, 2);

            // Update returns early at zero health, so invincibleDelta stays positive and later
            // hits are ignored. gameOver is therefore reached once through this path.
            if (health <= 0) {
                health = 0;
                menu.gameOver();
            }
        }
    }

    /// <summary>
    /// No bounds: negative amounts lower the total and can take it below zero.
    /// </summary>
    public void givePoints(int amount) {
        points += amount;
        hud.setPoints(points);
    }

}
