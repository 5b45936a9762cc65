/*
 * Base for players that move by physics. Each physics step reads two Rewired axes into moveVector
 * and pushes the Rigidbody with a force, which is larger while pac power is on. Each frame it
 * compares the current speed with the highest speed seen so far to get a rumble level. It sends
 * that level to the overridable SetVibration at most every 0.05 s, and uses it to start or stop a
 * looping FMOD footstep event. It also mirrors the animator to face the move direction and keeps a
 * score shown in scoreText. While the game is not playing, everything pauses and vibration and
 * footsteps stop.
 */
using FMODUnity;
using FMOD.Studio;
using Rewired;
using TMPro;
using UnityEngine;

public abstract class Character : MonoBehaviour
{
    public int playerId;
    protected Player player;

    private Rigidbody rb;
    protected Vector3 moveVector;

    public AnimationCurve rumbleCurve;

    public float moveSpeed = 4000;
    public float moveSpeedPacPowered = 4500;
    public float maxRumble = 0.5f;

    /// <summary>
    /// Highest Rigidbody speed seen since spawn. It only grows, so rumble is measured against the
    /// fastest this body has moved so far.
    /// </summary>
    float maxSpeed;

    int frameColliding;

    public int score;

    Animator anim;

    [EventRef]
    public string footstep;

    EventInstance fmodfootStepEvent;

    public TMP_Text scoreText;

    protected virtual void Awake()
    {
        // This runs before player is assigned, which is fine because UpdateScore only reads
        // playerId and score.
        UpdateScore();
        player = ReInput.players.GetPlayer(playerId);
        rb = GetComponent<Rigidbody>();
        anim = transform.GetComponentInChildren<Animator>();
        fmodfootStepEvent = FMODUnity.RuntimeManager.CreateInstance(this.footstep);
    }

    protected virtual void SetVibration(float motorLevel, float updateDelay)
    {
        
    }



    public void SetPlayerId(int id)
    {
        playerId = id;
        player = ReInput.players.GetPlayer(playerId);
    }

    void FixedUpdate()
    {
        if (!GameManager.gm.gameData.isPlaying)
            return;
        
        GetInput();
        ProcessInput();
        if (rb.velocity.magnitude > maxSpeed)
        {
            maxSpeed = rb.velocity.magnitude;
        }
    }

    float lastTimeVibrationUpdated;

    protected virtual void Update()
    {
        if (!GameManager.gm.gameData.isPlaying)
        {
            player.StopVibration();
            fmodfootStepEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            return;
        }
        
        SetVibration();
        SetAnims();
    }

    private void SetVibration()
    {
        // Throttles motor and footstep updates to one per 0.05 s. The same interval is passed on
        // as updateDelay.
        if (Time.time < lastTimeVibrationUpdated + 0.05f)
            return;

        var motorLevel = GetMotorLevel();

        lastTimeVibrationUpdated = Time.time;

        SetVibration(motorLevel, 0.05f);
        if (motorLevel > 0.1f)
        {
            
            PLAYBACK_STATE fmodState;
            fmodfootStepEvent.getPlaybackState(out fmodState);
            // The event only starts when it is not already playing, so the footstep loop isn't
            // restarted every 0.05 s while moving.
            if (fmodState != PLAYBACK_STATE.PLAYING)
                fmodfootStepEvent.start();

        }
        else
        {
            fmodfootStepEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }

    private void SetAnims()
    {

        // Only the sign of the x scale changes and its size is kept. Zero x input leaves the
        // facing as it was.
        if(moveVector.x > 0)
        {
            Vector3 scale = anim.transform.localScale;
            scale.x = Mathf.Abs(scale.x);
            anim.transform.localScale = scale;
        }
        if (moveVector.x < 0)
        {
            Vector3 scale = anim.transform.localScale;
            scale.x = -Mathf.Abs(scale.x);
            anim.transform.localScale = scale;
        }
        anim.SetBool("IsMoving", (moveVector.magnitude > 0.01f));


    }

    float GetMotorLevel()
    {
        if (maxSpeed <= 0)
        {
            return 0;
        }
        if (rb.velocity.magnitude <= 0)
        {
            return 0;
        }
        // Example: at speed 5 with maxSpeed 10, the curve is read at 0.5. A curve value of 0.8
        // with maxRumble 0.5 then gives a motor level of 0.4.
        return rumbleCurve.Evaluate(rb.velocity.magnitude / maxSpeed) * maxRumble;
    }

    private void GetInput()
    {
        moveVector.x = player.GetAxis(0);
        moveVector.z = player.GetAxis(1);
    }

    private void ProcessInput()
    {

        // Force is added only when there is input. With no input the body just keeps its current
        // velocity and drag.
        if (!(moveVector.x == 0f && moveVector.z == 0f))
        {

            var moveSpeed = this.moveSpeed;
            if (GameManager.gm.gameData.pacPowerIsActive)
                moveSpeed = this.moveSpeedPacPowered;
            rb.AddForce(moveVector * moveSpeed * Time.deltaTime, ForceMode.Force);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        frameColliding = Time.frameCount;
    }

    private void OnDestroy()
    {
        fmodfootStepEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        // The instance is stopped before it is released so the loop fades out instead of
        // lingering.
        fmodfootStepEvent.release();
    }

    public void IncreaseScore(int value = 1)
    {
        score += value;
        UpdateScore();
    }

    void UpdateScore()
    {
        // For example, player 1 with 3 points shows "P1: 3".
        scoreText.SetText("P" + this.playerId.ToString() + ": " + score);
    }

}
