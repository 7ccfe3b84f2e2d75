/*
 * Drives one ragdoll character from a single button read through a Controls object. Update checks
 * five colliders for contact, starts a jump only while touching something, and pushes the body
 * along its up axis for the first 0.2 s of a press. It also swaps the leg and ball colliders to
 * follow the hinge motors and reports a state to an optional PlayerAI. FixedUpdate rocks the body
 * between ±21° while it rests with relaxed legs. setControls has to run before the first frame,
 * and the other setters configure looks, facing and jump strength.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public KeyCode actionKey;

    public enum TouchArea { left, right };
    public TouchArea actionTouchArea;

    public float actionForce;

    // Body parts
    public GameObject head;
    public GameObject body;
    public GameObject leftHand;
    public GameObject rightHand;
    public GameObject leftFoot;
    public GameObject rightFoot;

    public LegHinge mainLegHinge;
    public LegHinge secondaryLegHinge;

    public Collidable headCollider;
    public Collidable bodyCollider;
    public Collidable mainLegCollider;
    public Collidable secondaryLegCollider;
    public Collidable legBallCollider;

    public GameObject spaceSuitHelmetAccessory;

    /// <summary>
    /// Set true only while touching something with the button held, and cleared on release or once
    /// the press lasts 0.2 s; while true, Update adds jump force every frame.
    /// </summary>
    private bool isJumping_;

    /// <summary>
    /// Seconds of a held press during which jump force is applied, compared against the pressed
    /// time that Controls reports.
    /// </summary>
    private float maxJumpTime_ = 0.2f;
    
    /// <summary>
    /// Size in degrees of the rocking target used by updateRotation; Start and the jump branch both
    /// set it to 21.
    /// </summary>
    private float defaultAngleToReach = 20f;
    /// <summary>
    /// Turn step per physics update is the remaining angle × this factor × frame time × gravity
    /// ratio.
    /// </summary>
    public float angleSpeedFactor = 3.5f;

    // In ° (-180 < anlgeToReach <= 180)
    private float angleToReach;
    /// <summary>
    /// Cleared within 5° of the target, when the legs activate or when contact is lost, so
    /// updateRotation then picks a fresh target from the sign of the current tilt.
    /// </summary>
    private bool hasAngleToReach;

    // controls
    private Controls controls_;
    /// <summary>
    /// Set only by setControls; Update and FixedUpdate read the button at these indices with no
    /// null check, so setControls must run first.
    /// </summary>
    private int playerIndex_;
    private int buttonIndex_;
    public enum Side { faceLeft = 0, faceRight = 1 };

    //entschuldigen wir dies hier.
    //So kriegen wir charakteranimationsbarkeit.
    //auch wens nicht gut designed ist. egal.
    void Start(){
        defaultAngleToReach = 21f;
    }

    void Update() {
        // Contact with any of the five colliders counts; it gates the start of a jump and outranks
        // jumping in the AI state.
        bool isColliding = headCollider.isColliding() ||
            bodyCollider.isColliding() ||
            mainLegCollider.isColliding() ||
            secondaryLegCollider.isColliding() ||
            legBallCollider.isColliding();

        // While in contact, jumping simply mirrors the button, so a release on the ground cancels
        // the jump.
        if (isColliding) {
			if(controls_.isButtonPressed(playerIndex_, buttonIndex_)) {
				isJumping_ = true;
			} else {
                isJumping_ = false;
            }
        }

        if (isJumping_) {
			if (controls_.isButtonPressed(playerIndex_, buttonIndex_)) {
				float pressedTime = controls_.getButtonPressedTime(playerIndex_, buttonIndex_);
                // After 0.2 s of holding, jumping ends; the contact branch may set it again, but
                // the elapsed press time stays above the limit, so holding longer adds no force.
                if (maxJumpTime_ > pressedTime) {
                    float orientationUpDown = body.transform.rotation.eulerAngles.z;

                    // Euler z comes in 0..360, so these loops map it into (-180, 180]; for
                    // example, 350 becomes -10.
                    while (180f < orientationUpDown) {    //normalize
                        orientationUpDown -= 360f;
                    }

					while (-180f > orientationUpDown) {   //normalize
                        orientationUpDown += 360f;
                    }

                    // The factor is continuous: 1 up to ±70°, then linear down to 0.2/1.2 ≈ 0.17
                    // at ±90° and beyond. For example, 80° gives (10/20 + 0.2)/1.2 ≈ 0.58, and 70°
                    // gives (20/20 + 0.2)/1.2 = 1.
                    float bestAngle = 70f; //[°] (for force)
                    float worstAngle = 90f; //[°] (for force)
                    float worstForceFactor = 0.2f;
					float forceFactor;
					if( -worstAngle >= orientationUpDown || orientationUpDown >= worstAngle ) {   //Falls seitlich gestartet wird, dann nicht starten, da geht der Charakter im Allgemeinen aber voll gut ab. Deswegen, lieber nicht starten
						forceFactor = worstForceFactor / (1 + worstForceFactor);
					}else if(-bestAngle <= orientationUpDown && orientationUpDown <= bestAngle) { //Stark von oben plus der Winkel ist kleiner als bestAngle ... VOLLER PUNCH!
						forceFactor = 1f;
					}else{ //Starke Winkelung
						forceFactor = (worstAngle - Mathf.Abs(orientationUpDown)) / (worstAngle - bestAngle) + worstForceFactor;  //Linearer Fall
						forceFactor /= 1 + worstForceFactor; //Normalisieren auf 1
					}
					// Force follows the body's own up axis, so a tilted body is pushed sideways as
					// well; Time.deltaTime ties the total push to elapsed time rather than to
					// frame count.
					body.rigidbody2D.AddForce(body.transform.up * actionForce * forceFactor * Time.deltaTime);
                } else {
                    isJumping_ = false;
                }

                defaultAngleToReach = 21;
            } else {
                isJumping_ = false;
            }            
        }

        // Holding the button drives both leg hinges and releasing relaxes them; FixedUpdate treats
        // the same button state as legs active.
        if(controls_.isButtonPressed(playerIndex_, buttonIndex_)) {
			mainLegHinge.setActive();
			secondaryLegHinge.setActive();
		} else {
			mainLegHinge.setInactive();
			secondaryLegHinge.setInactive();
		}

		// While either hinge motor runs, the two leg colliders take over; otherwise the round
		// leg-ball collider does.
		if (mainLegHinge.isMotorized() || secondaryLegHinge.isMotorized()) {
			changeLegBallColliders(false);
		} else {
			changeLegBallColliders(true);
		}

        // The AI component is optional and is looked up every frame; contact wins over jumping,
        // and anything else counts as ragdolling.
        PlayerAI ai = gameObject.GetComponent<PlayerAI>();
        if (ai) {
            if (isColliding) {
                ai.setState(PlayerAI.State.colliding);
            } else if (isJumping_) {
                ai.setState(PlayerAI.State.jumping);
            } else {
                ai.setState(PlayerAI.State.ragdolling);
            }
        }
    }

    /// <summary>
    /// Contact and button state are recomputed here because the rotation goes through the rigidbody
    /// in step with physics.
    /// </summary>
    void FixedUpdate() {

		bool isColliding = headCollider.isColliding() || 
			bodyCollider.isColliding() || 
			mainLegCollider.isColliding() || 
			secondaryLegCollider.isColliding() || 
			legBallCollider.isColliding();

        bool areLegsActive = false;
		if(controls_.isButtonPressed(playerIndex_, buttonIndex_)) {
			areLegsActive = true;
		}

        updateRotation(areLegsActive, isColliding); //zieht Physik	
    }

    /// <summary>
    /// True if a touch that is moving or held still lies in the given screen half. The split is
    /// strict, so a touch exactly at x = width/2 or on an outer edge counts for neither half.
    /// </summary>
    private bool isTouchAreaPressed(TouchArea ta) {
        for (int i = 0; Input.touchCount > i; i++) {
            TouchPhase tp = Input.GetTouch(i).phase;

            if (tp != TouchPhase.Moved && tp != TouchPhase.Stationary) {
                continue; //not pressed
            }

            Vector2 touchPosition = Input.GetTouch(i).position;
            if (ta == TouchArea.left
                && 0 < touchPosition.x
                && touchPosition.x < Screen.width / 2f) {

                return true;
            }

            if (ta == TouchArea.right
                && Screen.width / 2f < touchPosition.x
                && touchPosition.x < Screen.width) {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same half-screen test, but only for touches that began this frame.
    /// </summary>
    private bool isTouchAreaStarted(TouchArea ta) {
        for (int i = 0; Input.touchCount > i; i++) {
            TouchPhase tp = Input.GetTouch(i).phase;

            if (tp != TouchPhase.Began) {
                continue; //not started
            }

            Vector2 touchPosition = Input.GetTouch(i).position;
            if (ta == TouchArea.left
                && 0 < touchPosition.x
                && touchPosition.x < Screen.width / 2f) {

                return true;
            }

            if (ta == TouchArea.right
                && Screen.width / 2f < touchPosition.x
                && touchPosition.x < Screen.width) {

                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Each collider is toggled only when its state differs from the wanted one, so calling this
	/// every frame causes no repeated enable or disable.
	/// </summary>
	private void changeLegBallColliders(bool roundColliderUp) { //Weil die Arme dynamisch angewachsen sind, muss die Rundung
		// geaendert werden, damit es keine Race Condition bei Stößen gibt.

		if(roundColliderUp) {  //Legecollider kleiner machen, circlecollider groesser machen
			if(mainLegCollider.isCollisionEnabled()) {
				mainLegCollider.disable();
			}

			if(secondaryLegCollider.isCollisionEnabled()) {
				secondaryLegCollider.disable();
			}

			if(!legBallCollider.isCollisionEnabled()) {
				legBallCollider.enable();
			}
		} else {  //Spielt Laeufe - Legecollider groesser, circlecollider kleiner (Normalfall)
			if(!mainLegCollider.isCollisionEnabled()) {
				mainLegCollider.enable();
			}

			if(!secondaryLegCollider.isCollisionEnabled()) {
				secondaryLegCollider.enable();
			}

			if(legBallCollider.isCollisionEnabled()) {
				legBallCollider.disable();
			}
		}

    }

    /// <summary>
    /// When resting on something with relaxed legs, the body turns toward a target of
    /// ±defaultAngleToReach opposite to its tilt, drops the target within 5°, and aims the other
    /// way next step. For example, at 16.5° with target 21 the gap is 4.5°, so the next call sees a
    /// positive tilt and aims for -21, which makes the body rock.
    /// </summary>
    private void updateRotation(bool areLegsActive, bool isColliding) {
        if (!areLegsActive && isColliding) {
            float currentRotation = body.rigidbody2D.rotation;
            while (180 < currentRotation) {
                currentRotation -= 360;
            }
            while (-180 > currentRotation) {
                currentRotation += 360;
            }

            // A tilt of exactly 0 counts as positive and aims for the negative target.
            if (!hasAngleToReach) {
                if (0 <= currentRotation) {
                    angleToReach = -defaultAngleToReach;
                    hasAngleToReach = true;
                } else if (-0 >= currentRotation) {
                    angleToReach = defaultAngleToReach;
                    hasAngleToReach = true;
                }
            }

            float angle = 0;
            if (hasAngleToReach) {
                // For a positive target the rotation is shifted down by 360 until it is at or
                // below the target, which gives a positive, counterclockwise gap; the other branch
                // mirrors this. For example, target 21 at -100° gives an angle of 121.
                if (0 <= angleToReach) {
                    float shiftedRotation = currentRotation;
                    while (angleToReach < shiftedRotation) {
                        shiftedRotation -= 360;
                    }

                    angle = Mathf.Abs(shiftedRotation - angleToReach);

                } else {
                    float shiftedRotation = currentRotation;
                    while (angleToReach > shiftedRotation) {
                        shiftedRotation += 360;
                    }

                    angle = -Mathf.Abs(shiftedRotation - angleToReach);

                }

                if (5 > Mathf.Abs(angle)) {
                    hasAngleToReach = false;
                } else {
                    //Eigentlich ist dass eh konstant ...
                    float earthGravity = 9.81f;
                    // The ratio is 1 under Earth gravity; weaker gravity makes the body turn
                    // proportionally slower.
                    float gravityFactor = Mathf.Abs(Physics2D.gravity.y) / earthGravity;

                    // For example, angle 121, factor 3.5, a 0.02 s step and ratio 1 turn the body
                    // 8.47° this step; inside FixedUpdate, Time.deltaTime is the fixed step
                    // length.
                    body.rigidbody2D.MoveRotation(currentRotation +
                                                  angle * angleSpeedFactor * Time.deltaTime * gravityFactor);
                }
            }

        } else {
            // Active legs or lost contact cancel the target, so rocking later restarts from the
            // current tilt.
            hasAngleToReach = false;
        }

    }

    public void setTeam(TeamConfig.Team team) {
        // team.heads must hold at least one sprite; the int overload of Random.Range excludes the
        // upper bound, so every head index can be drawn.
        head.GetComponent<SpriteRenderer>().sprite = team.heads[Random.Range(0, team.heads.Length)];
        body.GetComponent<SpriteRenderer>().sprite = team.body;
        leftHand.GetComponent<SpriteRenderer>().sprite = team.leftHand;
        rightHand.GetComponent<SpriteRenderer>().sprite = team.rightHand;
        leftFoot.GetComponent<SpriteRenderer>().sprite = team.leftFoot;
        rightFoot.GetComponent<SpriteRenderer>().sprite = team.rightFoot;
    }

    public void setActionKeys(KeyCode kc, TouchArea ta) {
        actionKey = kc;
        actionTouchArea = ta;
    }

    /// <summary>
    /// Flips the sign of the x scale on direct children only: left makes each child's x scale
    /// positive and right makes it negative, so repeating a side changes nothing.
    /// </summary>
    public void setSide(Side s) {
        if (s == Side.faceLeft) {
            angleToReach = -defaultAngleToReach;
            foreach (Transform child in gameObject.transform) {
                if (0 > child.localScale.x) {
                    child.localScale = new Vector3(-child.localScale.x, child.localScale.y, child.localScale.z);
                }
            }
        } else if (s == Side.faceRight) {
            angleToReach = defaultAngleToReach;
            foreach (Transform child in gameObject.transform) {
                if (0 < child.localScale.x) {
                    child.localScale = new Vector3(-child.localScale.x, child.localScale.y, child.localScale.z);
                }
            }
        }
    }

    /// <summary>
    /// Acrobatic mode raises the jump force from 380000 to 450000 and lets the secondary leg swing
    /// to -70° instead of -20° with a motor force of 700 instead of 400; the main leg settings are
    /// the same in both modes.
    /// </summary>
    public void setAcrobatics(bool enable) {
        if (enable) {
            actionForce = 450000;
            mainLegHinge.minAngle = 0;
            mainLegHinge.maxAngle = 80;
            mainLegHinge.motorForce = 650;
            mainLegHinge.reverseMotorForce = 350;
            secondaryLegHinge.minAngle = 0;
            secondaryLegHinge.maxAngle = -70;
            secondaryLegHinge.motorForce = 700;
            secondaryLegHinge.reverseMotorForce = 400;
        } else {
            actionForce = 380000;
            mainLegHinge.minAngle = 0;
            mainLegHinge.maxAngle = 80;
            mainLegHinge.motorForce = 650;
            mainLegHinge.reverseMotorForce = 350;
            secondaryLegHinge.minAngle = 0;
            secondaryLegHinge.maxAngle = -20;
            secondaryLegHinge.motorForce = 400;
            secondaryLegHinge.reverseMotorForce = 400;
        }
    }

	/// <summary>
	/// The indices pick which player's button in Controls drives this character.
	/// </summary>
	public void setControls(Controls ctrl, int plrIdx, int btnIdx) {
		controls_ = ctrl;
		playerIndex_ = plrIdx;
		buttonIndex_ = btnIdx;

	}

	public void hideAccessories() {
		spaceSuitHelmetAccessory.SetActive(false);
	}

	public void showSpaceSuitHelmetAccessory() {
		spaceSuitHelmetAccessory.SetActive(true);
	}
}
