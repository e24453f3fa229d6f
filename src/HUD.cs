/*
 * Drives the on-screen readouts and the first-person equipment animation from short countdown
 * timers. Other scripts call the public methods to set a timer or a target. LateUpdate then
 * decrements the timers by Time.deltaTime and maps each remaining fraction to alpha, colour, angle
 * or text. Held models are pulled toward their anchor plus bob and lowered offsets, so changes
 * ease in instead of snapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public Text hpText;
    public Player player;
    public Image hurtImage;
    public Text infoMessageText;
    public Text equipmentNameText;
    public Text equipmentInfoText;
    public Text pointsText;
    public Text seedInfoText;
    public Text reloadText;
    public GameObject gunFlare;
    public GameObject gunModelParent;
    public GameObject gunModel;
    public GameObject wateringCanParent;
    public GameObject wateringCanModel;
    public Waves waves;
    public Text roundText;
    public Text roundTextBig;
    public Image crosshair;
    public Camera overlayCamera;
    public AudioSource roundSound;

    private float hurtDelta;
    private float infoMessageDelta;
    private float equipmentNameDelta;
    private float pointsDelta;
    private int pointsFrom;
    private int pointsTo;
    private float gunFlareDelta;
    private float gunJoltDelta;
    private float gunBobDelta;
    private Vector3 gunModelBobPos;
    private Vector3 gunModelReloadPos;
    private float wateringCanTiltDelta;
    private Vector3 wateringCanPos;
    private float roundTextBigDelta;

    private void Start()
    {
        // Places the watering can's anchor at the lower right of the overlay camera's view, 2.1
        // units in front of it.
        wateringCanParent.transform.position = overlayCamera.ViewportToWorldPoint(new Vector3(0.9f, 0.05f, 2.1f));
    }

    private void LateUpdate()
    {
        hpText.text = "HP " + player.health;
        hurtDelta -= Time.deltaTime;
        Color hurtColor = hurtImage.color;
        // SmoothStep clamps its fraction, so a hurt() call flashes the overlay to 0.9 alpha, and
        // it eases to clear over one second.
        hurtColor.a = Mathf.SmoothStep(0, 0.9f, hurtDelta / 1f);
        hurtImage.color = hurtColor;
        // This is checked before the decrement, so the message clears on the first frame after its
        // time has run out.
        if (infoMessageDelta < 0)
        {
            infoMessageText.text = "";
        }
        infoMessageDelta -= Time.deltaTime;
        equipmentNameDelta -= Time.deltaTime;
        Color equipmentNameColor = equipmentNameText.color;
        // A name change sets the red channel to 0, and it eases back to 0.7 over half a second.
        equipmentNameColor.r = Mathf.SmoothStep(0.7f, 0f, equipmentNameDelta / 0.5f);
        equipmentNameText.color = equipmentNameColor;
        pointsDelta -= Time.deltaTime;
        // Lerp gives pointsTo at t=0 and pointsFrom at t=1, so the count tweens over 0.3 s; going
        // from 100 to 250, halfway through it shows $175.
        pointsText.text = "$" + Mathf.Lerp(pointsTo, pointsFrom, pointsDelta / 0.3f).ToString("n0");
        if (player.seedCount > 0)
        {
            if (player.seedType == 0)
            {
                seedInfoText.text = "Health Seeds";
            }
            else if (player.seedType == 1)
            {
                seedInfoText.text = "Ammo Seeds";
            }
            seedInfoText.text += " " + player.seedCount.ToString("n0");
        }
        else
        {
            seedInfoText.text = "";
        }
        if (player.equipIndex == 0)
        {
            // Shows one 'I' per round in the magazine, then the reserve count.
            equipmentInfoText.text = new string('I', player.gunMagAmmo) + "   " + player.gunReserveAmmo.ToString("n0");
        }
        else if (player.equipIndex == 1)
        {
            equipmentInfoText.text = new string('I', player.wateringCanAmmo);
        }
        if (gunFlare.activeInHierarchy && gunFlareDelta <= 0)
        {
            gunFlare.SetActive(false);
        }
        gunFlareDelta -= Time.deltaTime;
        gunJoltDelta -= Time.deltaTime;
        Vector3 gunEuler = gunModel.transform.eulerAngles;
        // A jolt tilts the gun to -40 degrees about x, and it returns to 0 over 0.25 s.
        gunEuler.x = Mathf.Lerp(0, -40, gunJoltDelta / 0.25f);
        gunModel.transform.eulerAngles = gunEuler;
        // Lerping by deltaTime*20 each frame closes most of the gap quickly without snapping. The
        // watering can below shares the same bob offset.
        gunModel.transform.position = Vector3.Lerp(gunModel.transform.position, gunModelParent.transform.position + gunModelBobPos + gunModelReloadPos, Time.deltaTime * 20);
        wateringCanTiltDelta -= Time.deltaTime;
        Vector3 canEuler = wateringCanModel.transform.eulerAngles;
        canEuler.x = Mathf.SmoothStep(0, 50, wateringCanTiltDelta / 0.5f);
        wateringCanModel.transform.eulerAngles = canEuler;
        wateringCanModel.transform.position = Vector3.Lerp(wateringCanModel.transform.position, wateringCanParent.transform.position + gunModelBobPos + wateringCanPos, Time.deltaTime * 20);
        roundTextBigDelta -= Time.deltaTime;
        if (roundTextBigDelta <= 0)
        {
            roundTextBig.gameObject.SetActive(false);
            // This runs every frame once the four-second banner has expired, and restores the
            // small round label.
            roundText.text = "Round " + waves.round.ToString("n0");
        }
    }

    public void hurt()
    {
        hurtDelta = 1;
    }

    public void showMessage(string message, float time = 0.2f)
    {
        infoMessageText.text = message;
        infoMessageDelta = time;
    }

    public void setEquipmentName(string name)
    {
        equipmentNameText.text = name;
        equipmentNameDelta = 0.5f;
    }

    public void setPoints(int amount)
    {
        // If a tween is still running, its start value is kept, so a quick second call restarts
        // the count from that earlier start toward the new amount.
        if (pointsDelta <= 0)
        {
            pointsFrom = pointsTo;
        }
        pointsTo = amount;
        pointsDelta = 0.3f;
    }

    public void showGunFlare()
    {
        Vector3 euler = gunFlare.transform.eulerAngles;
        euler.z = Random.Range(0, 360);
        gunFlare.transform.eulerAngles = euler;
        gunFlareDelta = 0.03f;
        gunFlare.SetActive(true);
    }

    public void joltGun()
    {
        gunJoltDelta = 0.25f;
    }

    public void bobGun(float strength)
    {
        // A non-positive strength resets the phase, so the next bob starts from the centred rest
        // position.
        if (strength <= 0)
        {
            gunBobDelta = 0;
        }
        gunBobDelta += Time.deltaTime * strength;
        // Vertical sway runs at twice the horizontal frequency with half its amplitude, 0.05
        // against 0.1 units. The phase advances by Time.deltaTime, so this expects one call per
        // frame.
        float yBob = Mathf.Sin(gunBobDelta * 12) * 0.05f;
        float xBob = Mathf.Sin(gunBobDelta * 6) * 0.1f;
        gunModelBobPos = new Vector3(xBob, yBob, 0);
    }

    public void reloadGun(bool gunDown)
    {
        if (gunDown)
        {
            gunModelReloadPos = new Vector3(0, -1, 0);
        }
        else
        {
            gunModelReloadPos = Vector3.zero;
        }
    }

    public void tiltWateringCan()
    {
        wateringCanTiltDelta = 0.5f;
    }

    public void reloadWateringCan(bool canDown)
    {
        if (canDown)
        {
            wateringCanPos = new Vector3(0, -1, 0);
        }
        else
        {
            wateringCanPos = Vector3.zero;
        }
    }

    public void newRound()
    {
        roundTextBig.gameObject.SetActive(true);
        roundTextBigDelta = 4;
        roundTextBig.text = "Round " + waves.round.ToString("n0");
        roundText.text = "";
        roundSound.Play();
    }
}
