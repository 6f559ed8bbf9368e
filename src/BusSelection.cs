/*
 * Runs a vehicle-picker screen. The left and right handlers step activeObjectIdx around the buses
 * array with wraparound, keep the static one-based vehicleNumber in step, and redraw the lock,
 * price and spec panels. Update eases the main camera toward the chosen bus. Ownership lives in
 * PlayerPrefs under "Vehicle" plus the vehicle number, which SetLock, BuyButton and SelectVehicle
 * read, and LevelManager reads vehicleNumber when it places the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BusSelection : MonoBehaviour
{
   

    public GameObject[] buses;
    public GameObject[] specs;
    public int[] prices;
    public GameObject lockImage, buyButton;

    public GameObject leftButton, RightButton;

    public Text totalEarning;
    public Text price;
    /// <summary>
    /// Static, so it outlives the scene load; LevelManager.SpawnPlayer uses it to pick which child
    /// of PlayerMain to enable.
    /// </summary>
    public static int vehicleNumber;
    public int activeObjectIdx;
    public Vector3 cameraOffset;
    void Update()
    {
        // Each frame closes a Time.deltaTime*5 share of the gap to a point 15 units back along the
        // camera's forward axis plus cameraOffset; at 60 fps that is about 8% per frame.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, buses[activeObjectIdx].transform.position + -Camera.main.transform.forward * 15.0f + cameraOffset, Time.deltaTime * 5);
        Camera.main.transform.rotation = buses[activeObjectIdx].transform.rotation;
    }

    void OnEnable()
    {
        vehicleNumber = 1;
        PlayerPrefs.SetInt("Vehicle1", 1);
        SetLock();
    }
    void SetLock()
    {
        // An unset key reads as 0, so vehicles never bought fall into the locked branch.
        if (PlayerPrefs.GetInt("Vehicle" + vehicleNumber) == 1)
        {
            lockImage.SetActive(false);
            buyButton.SetActive(false);
            price.text = "Owned";
        }
        else if (PlayerPrefs.GetInt("Vehicle" + vehicleNumber) == 0)
        {
            // prices is zero-based while vehicleNumber starts at 1.
            price.text = prices[vehicleNumber - 1].ToString();
            lockImage.SetActive(true);
            buyButton.SetActive(true);
        }
        totalEarning.text = Preferences.Instance.Coins.ToString();
    }

    void SetSpecs()
    {
        for (int i = 0; i < buses.Length; i++)
        {
            specs[i].SetActive(false);
        }
        specs[vehicleNumber - 1].SetActive(true);
    }
    public void BackButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
    public void BuyButton()
    {
        // Buys only when coins cover the price and the vehicle is still unowned; SetLock then
        // shows it as owned with the new coin total.
        if (Preferences.Instance.Coins >= prices[vehicleNumber - 1] && PlayerPrefs.GetInt("Vehicle" + vehicleNumber) == 0)
        {
            buyButton.SetActive(false);
            Preferences.Instance.Coins = Preferences.Instance.Coins - prices[vehicleNumber - 1];
            PlayerPrefs.SetInt("Vehicle" + vehicleNumber, 1);

            SetLock();
        }
        else
            Debug.Log("yOU DON HAVE ENOUGH  CASH");
    }
    public void SelectVehicle()
    {
        if (PlayerPrefs.GetInt("Vehicle" + vehicleNumber) == 1)
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        else
            Debug.Log("Please puy the Bus first");
    }
    public void LeftFun()
    {
        activeObjectIdx--;
        // Wraps from the first bus to the last, e.g. with 3 buses index 0 becomes 2 and
        // vehicleNumber 3.
        if (activeObjectIdx == -1)
        {
            activeObjectIdx = buses.Length - 1;
        }
        vehicleNumber = activeObjectIdx + 1;
        SetLock();
        SetSpecs();
    }

    public void RightFun()
    {
        activeObjectIdx++;
        if (activeObjectIdx == buses.Length)
        {
            activeObjectIdx = 0;

        }
        vehicleNumber = activeObjectIdx + 1;
        SetLock();
        SetSpecs();
    }
}
