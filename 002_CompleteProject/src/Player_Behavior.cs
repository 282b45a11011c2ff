using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the player orb and runs the powerup meter state machine: fill, active with depletion,
/// deactivated with fast drain, and switching to a new type.
/// </summary>
public class Player_Behavior : MonoBehaviour 
{
    public Animation[] SpawnerCore;

    // Movement
    public Transform Joystick;
    public Image PowerupMeterImage;
    public SpriteRenderer LightGlow;
    public float AnalogSpeed;
    public float TiltSpeed;

    // Powerup
    public Powerup_Behavior[] Powerup; // 0 = Shield, 1 = Spike, 2 = Bullet, 3 = Disable, 4 = Slow Time
    public bool PowerupActivated { get; set; }
    public bool PowerupDeactivated { get; set; }
    public bool StartGame { get; set; }
    public int PowerupType;
    public float PowerupFillSpeed;
    public float PowerupDuration { get; set; }
    private float targetFillAmount { get; set; }
    public float DefaultGlowSize;
    public float PowerupGlowSize { get; set; }
    public Color CurrentColor { get; set; }
    public float ColorBlinkTimer;
    public Color White;
    private bool fillingTargetAmount { get; set; }
    private bool fillTargetAmountAfterDeactivation { get; set; }
    private bool changePowerup;
    // Reference to game manager
    private Game_Manager gameManager { get; set; }
    private Game_UI gameUI { get; set; }
    private int coreNumber { get; set; }
    private Powerup_Behavior activePowerup { get; set; }

    // Use this for initialization
    void Start () 
    {
        // Stored as a rate of 1/seconds, so the meter drains from 1 to 0 over the duration, e.g. 5
        // s gives 0.2 per second.
        PowerupDuration = 1 / PowerupDuration;
        targetFillAmount = 1;
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<Game_Manager>();
        gameUI = GameObject.Find("Canvas - Game").GetComponent<Game_UI>();
        for(int i = 0;i < Powerup.Length;i++)
        {
            Powerup[i].PowerupLevel = gameManager.PowerupLevel[i];
        }
	} // End of Start


    // Update is called once per frame
    void Update () 
    {
        if(!gameUI.gameState.Equals(Game_UI.GameState.Play))
        {
            return;
        }
        if (!StartGame)
        {
            if(!gameManager.DisplayControlSelection)
            {
                // Play begins on the first held or moving touch, or the A key. Until then nothing
                // moves or fills.
                if ((Input.touchCount > 0 && (Input.GetTouch(0).phase.Equals(TouchPhase.Moved) || Input.GetTouch(0).phase.Equals(TouchPhase.Stationary))) || Input.GetKey(KeyCode.A))
                {
                    StartGame = true;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        // Continue spawning cores
        if(gameUI.PauseGame)
        {
            gameUI.PauseGame = false;
            for(int i = 0;i < SpawnerCore.Length;i++)
            {
                // Jumping the spawn animation to 5 seconds restarts spawning partway through
                // instead of from the beginning after a pause.
                SpawnerCore[i]["SpawnEnemy"].time = 5;
                SpawnerCore[i].Play();
            }
        }
        // Player Movement
        if (gameManager.TiltControls)
        {
            TiltMovement();
        }
        else
        {
            AnalogMovement();
        }
        CheckPlayerBounds();
        // Update PowerupMeter and activated the stored powerup
        UpdatePowerupMeter();
        // Called every Update() to check to see if the stored powerup is activated or not
        // If the activated powerup is changed during Update() then it will check
        PowerupActivation();
	} // End of Update

    void TiltMovement()
    {
        Vector3 playerTilt = new Vector3(Input.acceleration.x, Input.acceleration.y, 0) * TiltSpeed;
        // Slow time at level 2 or higher moves the player by a fixed 0.015 per frame instead of
        // scaling by deltaTime. This keeps the player at full speed while time is slowed.
        if (PowerupActivated && PowerupType.Equals(4))
        {
            // Normal Speed
            if (Powerup[PowerupType].PowerupLevel.Equals(1))
            {
                transform.position += playerTilt * Time.deltaTime;
            }
            else
            {
                transform.position += playerTilt * .015f;
            }
        }
        else
        {
            transform.position += playerTilt * Time.deltaTime;
        }
    } // End of TiltMovement

    void AnalogMovement()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Moved) || Input.GetTouch(0).phase.Equals(TouchPhase.Stationary))
            {
                StartGame = true;
                Touch touch = Input.GetTouch(0);
                Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
                Vector3 distance = Vector3.zero;
                // Swipe delta is normalised by screen size and divided by touch time, giving a
                // velocity. The guard prevents division by zero when deltaTime is 0.
                distance.x = touch.deltaTime > 0 ? deltaPosition.x * AnalogSpeed / Screen.width / touch.deltaTime : 0.0f;
                distance.y = touch.deltaTime > 0 ? deltaPosition.y * AnalogSpeed / Screen.height / touch.deltaTime : 0.0f;
                if (PowerupActivated && PowerupType.Equals(4))
                {
                    // Normal Speed
                    if (Powerup[PowerupType].PowerupLevel.Equals(1))
                    {
                        transform.position += distance * Time.deltaTime;
                    }
                    else
                    {
                        transform.position += distance * .015f;
                    }
                }
                else
                {
                    transform.position += distance * Time.deltaTime;
                }
            }
        }
    } // End of AnalogMovement
    
    void CheckPlayerBounds()
    {
        // The y test compares an absolute value against a negative number, so it is always true
        // and the clamp below runs every frame.
        if (Mathf.Abs(transform.position.x) > 2.55f || Mathf.Abs(transform.position.y) > -3.025f)
        {
            Vector3 getPos = transform.position;
            if (transform.position.x > 2.55f)
            {
                    getPos.x = 2.55f;
            }
            else if (transform.position.x < -2.55f)
            {
                    getPos.x = -2.55f;
            }
            if (transform.position.y > 4.1f)
            {
                getPos.y = 4.1f;
            }
            else if (transform.position.y < -3.75f)
            {
                getPos.y = -3.75f;
            }
            transform.position = getPos;
        }
    } // End of CheckPlayerBounds

    void UpdatePowerupMeter()
    {
        // The colour is updated first so the blink check sees this frame's fill from before the
        // change.
        ChangeLightGlowColor();
        if (PowerupActivated)
        {
            // Interpolate light glow size to powerup's glow size
            if (DefaultGlowSize < PowerupGlowSize)
            {
                DefaultGlowSize += Time.deltaTime * PowerupFillSpeed;
            }
            else
            {
                DefaultGlowSize = PowerupGlowSize;
            }
            // Fill the powerup meter
            if (fillingTargetAmount)
            {
                // Fill powerup meter until it reaches the target amount
                if (PowerupMeterImage.fillAmount < targetFillAmount)
                {
                    // Add powerup fill speed to fill amount
                    PowerupMeterImage.fillAmount += Time.deltaTime * PowerupFillSpeed;
                }
                // Once the target amount is reached, reset the fill amount to the target amount
                // If the target amount is reached then turn off the fill procedure
                else
                {
                    PowerupMeterImage.fillAmount = targetFillAmount;
                    fillingTargetAmount = false;
                }
            }
            // Deplete the powerup meter
            else
            {
                // If that filled amount is above 0 then continue to deplete by delta time
                if (PowerupMeterImage.fillAmount > 0)
                {
                    // Subtract powerup depletion rate times deltaTime
                    PowerupMeterImage.fillAmount -= Time.deltaTime * PowerupDuration;
                }
                // Once the depletion reaches 0 then clamp the fill amount
                else
                {
                    PowerupMeterImage.fillAmount = 0;
                }
            }
            // Deactivate powerup
            if (PowerupMeterImage.fillAmount.Equals(0))
            {
                PowerupActivated = false;
                PowerupDeactivated = true;
                // Only shield and spike have durability, which resets to its starting value when
                // they expire.
                if (PowerupType < 2 && !PowerupType.Equals(-1))
                {
                    Powerup[PowerupType].CurrentDurability = Powerup[PowerupType].StartingDurability;
                    Powerup[PowerupType].spriteRenderer.sprite = Powerup[PowerupType].PowerupSprite[Powerup[PowerupType].CurrentDurability - 1];
                }
            }
        }
        // Powerup meter is not activated
        else
        {
            // Fill the powerup meter
            if (fillingTargetAmount)
            {
                // Fill powerup meter until it reaches the target amount
                if (PowerupMeterImage.fillAmount < targetFillAmount)
                {
                    // Add powerup fill speed to fill amount
                    PowerupMeterImage.fillAmount += Time.deltaTime * PowerupFillSpeed;
                }
                // Once the target amount is reached, reset the fill amount to the target amount
                // If the target amount is reached then turn off the fill procedure
                else
                {
                    PowerupMeterImage.fillAmount = targetFillAmount;
                    fillingTargetAmount = false;
                }
            }
            // Reset powerupMeter to 0
            else
            {
                // A partial fill left after filling has stopped is discarded, unless a deactivated
                // powerup drains it in PowerupActivation. Only a fill that reaches 1 activates one.
                if (PowerupMeterImage.fillAmount < 1 && PowerupMeterImage.fillAmount > 0 && !PowerupDeactivated)
                {
                    PowerupMeterImage.fillAmount = 0;
                    PowerupActivated = false;
                    PowerupDeactivated = false;
                }
            }
            // Activate powerup once meter is filled
            if (PowerupMeterImage.fillAmount >= 1)
            {
                PowerupActivated = true;
            }
            LightGlow.color = Color.white;
            if (DefaultGlowSize > .075f)
            {
                DefaultGlowSize -= Time.deltaTime * PowerupFillSpeed;
            }
            else
            {
                DefaultGlowSize = .075f;
            }
        }
        // Update glow
        LightGlow.transform.parent.localScale = new Vector3(DefaultGlowSize, DefaultGlowSize, 1);
    } // End of UpdatePowerupMeter

    public void AddPowerupMeter(int CoreType, Color CoreColor, float PowerupDuration, float PowerupGlowSize)
    {
        // If the powerup is neither activated nor deactivated and the meter is not filling then update
        if (!PowerupActivated && !PowerupDeactivated && !fillingTargetAmount)
        {
            // Meter settings are taken only when the meter is idle. Otherwise they are applied in
            // the branches below.
            this.PowerupDuration = 1 / PowerupDuration;
            this.PowerupGlowSize = PowerupGlowSize;
            CurrentColor = CoreColor;
        }
        // Powerup meter is filled
        if (PowerupActivated)
        {
            // Don't deplete fill amount if the powerup type matches the core type
            if (CoreType.Equals(PowerupType))
            {
                // Increase shield or spike durability if the powerup is below max durability
                // If current durability gets increased above max durability then current durability is set to max durability
                if (PowerupType < 2 && Powerup[PowerupType].CurrentDurability < Powerup[PowerupType].Durability)
                {
                    // If the powerup's level is above 3 then add 2 instead of 1
                    if (Powerup[PowerupType].PowerupLevel > 3)
                    {
                        // Levels 4 and 5 grant two stacks per matching core, then the total is
                        // capped at Durability.
                        Powerup[PowerupType].CurrentDurability += 2;
                    }
                    // Otherwise add 1
                    else
                    {
                        Powerup[PowerupType].CurrentDurability += 1;
                    }
                    // Make sure the durability doesn't go above max durability
                    if (Powerup[PowerupType].CurrentDurability > Powerup[PowerupType].Durability)
                    {
                        Powerup[PowerupType].CurrentDurability = Powerup[PowerupType].Durability;
                    }
                    Powerup[PowerupType].spriteRenderer.sprite = Powerup[PowerupType].PowerupSprite[Powerup[PowerupType].CurrentDurability - 1];
                }
                // A matching core refills the meter to full, which extends the active powerup.
                fillingTargetAmount = true;
            }
            // Start depleting fill amount and store the changed in fill amount in meter
            else
            {
                // Tells PowerupActivation to wait for the new meter to fill before enabling the
                // new powerup.
                changePowerup = true;
                // If the ActivatePowerup is Shield or Spike then reset their durability to their starting durability
                if (PowerupType < 2)
                {
                    Powerup[PowerupType].CurrentDurability = Powerup[PowerupType].StartingDurability;
                    Powerup[PowerupType].spriteRenderer.sprite = Powerup[PowerupType].PowerupSprite[Powerup[PowerupType].CurrentDurability - 1];
                }
                if (PowerupType.Equals(4))
                {
                    // Slow time is reverted before being disabled, so that time scale is not left
                    // slowed.
                    Powerup[PowerupType].RevertTimeSpeed();
                }
                Powerup[PowerupType].gameObject.SetActive(false);
                // Reset fill amount
                PowerupMeterImage.fillAmount = 0;
                // Store variables for future use
                PowerupType = CoreType;
                this.PowerupDuration = 1 / PowerupDuration;
                this.PowerupGlowSize = PowerupGlowSize;
                CurrentColor = CoreColor;
                fillingTargetAmount = true;
            }
        }
        // Increase durability if the meter is currently filling with the same powerup type
        else if (fillingTargetAmount && CoreType.Equals(PowerupType))
        {
            // Increase shield or spike durability if the powerup is below max durability
            // If current durability gets increased above max durability then current durability is set to max durability
            if (PowerupType < 2 && Powerup[PowerupType].CurrentDurability < Powerup[PowerupType].Durability)
            {
                // If the powerup's level is above 3 then add 2 instead of 1
                if (Powerup[PowerupType].PowerupLevel > 3)
                {
                    Powerup[PowerupType].CurrentDurability += 2;
                }
                // Otherwise add 1
                else
                {
                    Powerup[PowerupType].CurrentDurability += 1;
                }
                // Make sure the durability doesn't go above max durability
                if (Powerup[PowerupType].CurrentDurability > Powerup[PowerupType].Durability)
                {
                    Powerup[PowerupType].CurrentDurability = Powerup[PowerupType].Durability;
                }
                Powerup[PowerupType].spriteRenderer.sprite = Powerup[PowerupType].PowerupSprite[Powerup[PowerupType].CurrentDurability - 1];
            }
        }
        // Store different powerup as a different powerup type if the powerup is not depleting and another powerup is not filling
        else if(PowerupDeactivated)
        {
            Powerup[PowerupType].gameObject.SetActive(false);
            PowerupType = CoreType;
            this.PowerupDuration = 1 / PowerupDuration;
            this.PowerupGlowSize = PowerupGlowSize;
            CurrentColor = CoreColor;
            // The new type waits until the fast drain finishes and is filled in PowerupActivation.
            fillTargetAmountAfterDeactivation = true;
        }
        else if(!fillingTargetAmount && !PowerupDeactivated)
        {
            PowerupType = CoreType;
            // Fill power up meter
            fillingTargetAmount = true;
        }
    } // AddPowerupMeter

    void PowerupActivation()
    {
        // If the powerup is activate then enable it
        if (PowerupActivated && !PowerupType.Equals(-1))
        {
            if (changePowerup)
            {
                if (PowerupMeterImage.fillAmount >= 1)
                {
                    Powerup[PowerupType].gameObject.SetActive(true);
                }
            }
            else
            {
                Powerup[PowerupType].gameObject.SetActive(true);
            }
        }
        else
        {
            if (PowerupType.Equals(-1))
            {
                return;
            }
            Powerup[PowerupType].gameObject.SetActive(false);
            // Deplete powerup meter at an increased rate when the powerup is deactivated
            if (PowerupDeactivated)
            {
                if (PowerupMeterImage.fillAmount > 0)
                {
                    // A deactivated meter drains at 30 times the normal depletion rate.
                    PowerupMeterImage.fillAmount -= Time.deltaTime * PowerupDuration * 30;
                }
                else
                {
                    PowerupMeterImage.fillAmount = 0;
                    // Once drained, a queued fill starts; with none queued, the powerup is cleared
                    // to the none state (-1).
                    PowerupDeactivated = false;
                    if(fillTargetAmountAfterDeactivation)
                    {
                        fillTargetAmountAfterDeactivation = false;
                        fillingTargetAmount = true;
                    }
                    else
                    {
                        PowerupType = -1;
                    }
                }
            }
        }
    } // End of PowerupActivation

    void ChangeLightGlowColor()
    {
        // The light glow should blink when it is about to deplete
        if(PowerupMeterImage.fillAmount < .25f && !PowerupMeterImage.fillAmount.Equals(0))
        {
            // Wait before the next blink
            if (ColorBlinkTimer < .15f)
            {
                ColorBlinkTimer += Time.deltaTime;
            }
            // Time to blink
            else
            {
                // Turn glow color to white
                if (!LightGlow.color.Equals(White))
                {
                    LightGlow.color = White;
                    // Assumes a valid PowerupType whenever the fill is positive. The blink branch
                    // has no check for -1.
                    Powerup[PowerupType].GetComponent<SpriteRenderer>().color = White;
                    PowerupMeterImage.color = White;
                    if (PowerupType.Equals(4))
                    {
                        (Powerup[PowerupType].transform.FindChild("Short Hand").GetComponent<SpriteRenderer>()).color = White;
                    }
                }
                // Turn glow color back to the current color
                else
                {
                    LightGlow.color = CurrentColor;
                    Powerup[PowerupType].GetComponent<SpriteRenderer>().color = CurrentColor;
                    PowerupMeterImage.color = CurrentColor;
                    if (PowerupType.Equals(4))
                    {
                        (Powerup[PowerupType].transform.FindChild("Short Hand").GetComponent<SpriteRenderer>()).color = CurrentColor;
                    }
                }
                ColorBlinkTimer = 0;
            }
        }
        else
        {
            LightGlow.color = CurrentColor;
            PowerupMeterImage.color = CurrentColor;
            if(!PowerupType.Equals(-1))
            {
                Powerup[PowerupType].GetComponent<SpriteRenderer>().color = CurrentColor;
            }
            if (PowerupType.Equals(4))
            {
                (Powerup[PowerupType].transform.FindChild("Short Hand").GetComponent<SpriteRenderer>()).color = CurrentColor;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        // Touching anything that is not a core or a bullet ends the game.
        if (!hit.collider.CompareTag("Core") && !hit.collider.CompareTag("Bullet"))
        {
            gameUI.DisplayGameOverScreen();
        }
    }

} // End of Player_Behavior
