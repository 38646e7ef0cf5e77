/*
 * Handles the horn button: StartHorn on press and StopHorn on release. A press plays the saved
 * horn sound, wears the sham value, makes a close car ahead in the lane rush, and can pick up
 * nearby passengers when the player has almost stopped. Update reports one police fine per press
 * inside a no-honking zone, and it ends a short tap's sound once minHornTime has passed.
 */
using UnityEngine;

public class Horn : MonoBehaviour
{
    public bool isHonking;
    public float hornCarDistance = 10f;
    public float hornCarRushChance = 0.6f;
    public float hornPassengerDistance;
    string activeHorn;
    /// <summary>
    /// Set on each press and cleared once the fine is reported.
    /// </summary>
    bool newHonk;
    public float minHornTime = 0f;
    [HideInInspector]
    public float hornStartTime;

    void Start()
    {
        newHonk = false;
        hornStartTime = 0f;
        // Name of the saved horn sound, with a fixed default when none is saved.
        activeHorn = PlayerPrefs.GetString("activehorn", "1 ﻯﺭﺍﻮﺳ");
    }

    void Update()
    {
        // Clearing newHonk limits the fine to one per press, however many frames the horn is held.
        if (isHonking && GameManager.instance.noHonking && newHonk)
        {
            newHonk = false;
            GameManager.instance.policeFines.Honked();
        }
        // A quick tap left playing by StopHorn is stopped once it has played minHornTime.
        if (!isHonking && SoundManager.instance.hornSource.isPlaying && Time.time - hornStartTime > minHornTime)
        {
            SoundManager.instance.StopHornSound();
        }
    }

    public void StartHorn()
    {
        hornStartTime = Time.time;
        isHonking = true;
        newHonk = true;
        SoundManager.instance.PlayHornSound(activeHorn, true);
        // Every press costs shamHornReduceAmount of sham.
        GameManager.instance.carProperties.DecreaseProperty(PlayerProperty.Sham, GameManager.instance.carProperties.shamHornReduceAmount);

        CheckForCar();
        CheckForClosePassengers();
        QuestManager.Instance.Horn(GameManager.instance.noHonking, false);
    }

    public void StopHorn()
    {
        isHonking = false;
        // A quick tap keeps playing at least minHornTime. A short press is not cut off here but in
        // Update.
        if (Time.time - hornStartTime > minHornTime)
        {
            SoundManager.instance.StopHornSound();
        }
    }

    void CheckForCar()
    {
        foreach (Obstacle O in GameManager.instance.obstacleManager.activeObstacles)
        {
            if (O.type == ObstacleType.Car)
            {
                if (O.Lane == GameManager.instance.playerMoveLines.currentLane)
                {
                    // Gap along x between the car's left edge and the player's right edge.
                    float dist = Mathf.Abs(O.myTransform.position.x + O.leftX - (GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.rightX));
                    if (dist < hornCarDistance)
                    {
                        O.GetComponent<StreetCar>().RushRequest();
                        // Only the first matching car gets the rush request.
                        break;
                    }
                }
            }
        }

    }

    public void CheckForClosePassengers()
    {

        // Passengers are picked up by horn only at a speed of 1 or less.
        if (GameManager.instance.playerMoveForward.speed <= 1f)
        {
            foreach (PassengerBlockProperties passengers in GameManager.instance.passengerGenerator.activePassengers)
            {
                // Passengers in the player's lane or the lane numbered one higher qualify.
                if (passengers.Lane == GameManager.instance.playerMoveLines.currentLane || passengers.Lane == GameManager.instance.playerMoveLines.currentLane + 1)
                {
                    float dist = Mathf.Abs(GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.rightX - (passengers.myTransform.position.x + passengers.rightX));
                    if (dist < hornPassengerDistance)
                    {
                        GameManager.instance.onBoardPassengers.TryToPickupPassengers(passengers.gameObject);
                        break;
                    }
                }
            }
        }
    }
}
