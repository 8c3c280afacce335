/*
 * Runs a twelve-sector prize wheel popup. Awake loads the coin balance from the local profile,
 * labels each sector with its prize, and works out when the next free spin is due from a tick
 * count kept in PlayerPrefs. A click starts a free spin only while one is available: TurnWheel
 * picks a target angle and sets _isStarted, then Update eases the Circle's rotation over four
 * seconds and, when it stops, maps the resting angle to a sector and pays that prize. Update also
 * refreshes the buttons and the countdown every frame. The static launch flag decides whether the
 * countdown text is shown.
 */
using UnityEngine;

using System;
using System.Collections;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FortuneWheelManager : MonoBehaviour
{
	public GameObject PaidTurnButton;
	public GameObject FreeTurnButton;
	public GameObject Circle;

	public Text DeltaCoinsText;
	public Text CurrentCoinsText;
	public GameObject NextTurnTimerWrapper;
	public Text NextFreeTurnTimerText;

	public Text nextTurnText;

	/// <summary>
	/// Prize amounts for the twelve sectors; Awake copies each into its SectorNText label, and
	/// GiveAwardByAngle pays the one that matches the wheel's resting angle.
	/// </summary>
	[SerializeField] public int Sector1 = 50;
	[SerializeField] public int Sector2 = 15;
	[SerializeField] public int Sector3 = 10;
	[SerializeField] public int Sector4 = 40;
	[SerializeField] public int Sector5 = 10;
	[SerializeField] public int Sector6 = 25;
	[SerializeField] public int Sector7 = 30;
	[SerializeField] public int Sector8 = 20;
	[SerializeField] public int Sector9 = 15;
	[SerializeField] public int Sector10 = 60;
	[SerializeField] public int Sector11 = 20;
	[SerializeField] public int Sector12 = 5;

	public Text Sector1Text;
	public Text Sector2Text;
	public Text Sector3Text;
	public Text Sector4Text;
	public Text Sector5Text;
	public Text Sector6Text;
	public Text Sector7Text;
	public Text Sector8Text;
	public Text Sector9Text;
	public Text Sector10Text;
	public Text Sector11Text;
	public Text Sector12Text;

	/// <summary>
	/// Read only once, in Awake, into _turnCost; later changes to it are not seen by TurnWheel.
	/// </summary>
	[SerializeField]public int SpinCost = 15;

	private bool _isStarted;
	private float[] _sectorsAngles;
	private float _finalAngle;
	/// <summary>
	/// _startAngle is where the next spin's lerp begins, and after a spin it holds the resting
	/// angle in (-360, 0] that picks the prize.
	/// </summary>
	private float _startAngle;
	private float _currentLerpRotationTime;

	private int _currentCoinsAmount;
	private int _previousCoinsAmount;

	private int _turnCost = 15;

	/// <summary>
	/// The free-spin cooldown is 24 hours; the minute and second parts stay zero but are still
	/// added by SetNextFreeTime.
	/// </summary>
	private int _timerMaxHours = 24;
	private int _timerMaxMinutes;
	private int _timerMaxSeconds;
	private int _timerRemainingHours;
	private int _timerRemainingMinutes;
	private int _timerRemainingSeconds;
	private DateTime _nextFreeTurnTime;
	private const string LAST_FREE_TURN_TIME_NAME = "LastFreeTurnTimeTicks";
	private bool _isPaidTurnEnabled = true;
	private bool _isFreeTurnEnabled = true;
	private bool _isFreeTurnAvailable;

	public Animator popupAnimator;
	/// <summary>
	/// Static, so other classes share it. It is cleared when a spin is requested and set again in
	/// Awake and after each prize, and UpdateFreeTurnTimer shows the countdown only while it is
	/// true.
	/// </summary>
	public static bool launch = false;

	private void Start()
	{
		// Awake has already run SetNextFreeTime, which clears _isFreeTurnAvailable, so the free
		// button starts hidden. UpdateFreeTurnTimer sets the flag once the cooldown has passed,
		// and ShowTurnButtons then shows the button on the next frame.
		if (!this._isFreeTurnAvailable){
			this.FreeTurnButton.gameObject.SetActive(false);
		}

	}

	public void ClosePopup(){
		if(popupAnimator)
			popupAnimator.SetTrigger ("Close");
		// The popup is destroyed after the 0.3 second CoroutineUtil.WaitForRealSeconds wait, which
		// leaves time for the Close animation.
		StartCoroutine (DestroyRoutine(0.3f));
	}

	private IEnumerator DestroyRoutine(float waitTime){
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds(waitTime));
		Destroy (gameObject);
	}

	private void Awake(){
		// The balance is read only here; after that, spins and prizes change this local copy
		// instead of reading the profile again.
		_currentCoinsAmount = ProfileAssistant.main.local_profile ["seed"];
		Sector1Text.text = Sector1.ToString ();
		Sector2Text.text = Sector2.ToString ();
		Sector3Text.text = Sector3.ToString ();
		Sector4Text.text = Sector4.ToString ();
		Sector5Text.text = Sector5.ToString ();
		Sector6Text.text = Sector6.ToString ();
		Sector7Text.text = Sector7.ToString ();
		Sector8Text.text = Sector8.ToString ();
		Sector9Text.text = Sector9.ToString ();
		Sector10Text.text = Sector10.ToString ();
		Sector11Text.text = Sector11.ToString ();
		Sector12Text.text = Sector12.ToString ();

		this._turnCost = SpinCost;
		_previousCoinsAmount = _currentCoinsAmount;
		CurrentCoinsText.text = _currentCoinsAmount.ToString ();
		launch = true;

		if (_isFreeTurnEnabled){
			// On first run the last free spin is recorded as seven days ago, so the computed next
			// free time is already past and a free spin is available at once.
			if (!PlayerPrefs.HasKey(LAST_FREE_TURN_TIME_NAME)) {
				PlayerPrefs.SetString(LAST_FREE_TURN_TIME_NAME, DateTime.Now.AddDays(-7).Ticks.ToString());
			}
			SetNextFreeTime();
		} else {
			NextTurnTimerWrapper.gameObject.SetActive(false);
		}

	}



	private void TurnWheelForFree()
	{
		TurnWheel(true);
	}

	private void TurnWheelForCoins()
	{
		TurnWheel(false);
	}

	private void TurnWheel(bool isFree)
	{
		_currentLerpRotationTime = 0f;
		// Twelve stops 30 degrees apart; a 360 stop brings the wheel back to the sector-1
		// position.
		_sectorsAngles = new float[] {30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360};

		int fullCircles = 5;
		float angle = _sectorsAngles[Random.Range(0, _sectorsAngles.Length)];
		// The wheel turns through five full circles plus the chosen stop, as a negative angle. For
		// example, a stop of 90 gives -1890, which Update reduces to -1890 % 360 = -90, and that
		// pays Sector10.
		_finalAngle = -(fullCircles * 360 + angle);
		_isStarted = true;
		// Snapshot for UpdateCoinsAmount, which counts the label from this value up or down to the
		// new balance.
		_previousCoinsAmount = _currentCoinsAmount;
		if (!isFree){
			_currentCoinsAmount -= _turnCost;

			DeltaCoinsText.text = string.Format("-{0}", _turnCost);
			DeltaCoinsText.gameObject.SetActive(true);
			BerryStoreAssistant.main.Purchase (0, "seed", -5);
			if (GameObject.Find ("MapScene")) {
			}
			StartCoroutine(HideCoinsDelta());
			StartCoroutine(UpdateCoinsAmount());

		} else {
			// Storing now as the last free spin restarts the 24-hour cooldown, and SetNextFreeTime
			// then clears availability.
			PlayerPrefs.SetString(LAST_FREE_TURN_TIME_NAME, DateTime.Now.Ticks.ToString());
			SetNextFreeTime();
		}

	}

	/// <summary>
	/// Starts only a free spin; when none is available, the click just clears launch. The free
	/// button is hidden here at once instead of waiting for ShowTurnButtons.
	/// </summary>
	public void TurnWheelButtonClick()
	{
		launch = false;
		if (_isFreeTurnAvailable) {
			TurnWheelForFree();
			FreeTurnButton.gameObject.SetActive(false);
			if (Analytics_Manager.Instance != null) {
				Analytics_Manager.Instance.TrackFreeSpinUsed();
			}
			Notifications_Manager.instance.AddScheduleNotification (0, 1);
		}
	}

	public void SetNextFreeTime(){
		_timerRemainingHours = _timerMaxHours;
		_timerRemainingMinutes = _timerMaxMinutes;
		_timerRemainingSeconds = _timerMaxSeconds;

		// The stored tick string is parsed back into a DateTime; if the key is missing, now is
		// used instead, which gives a full 24-hour wait.
		_nextFreeTurnTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString(LAST_FREE_TURN_TIME_NAME, DateTime.Now.Ticks.ToString())))
			.AddHours (_timerMaxHours).AddMinutes(_timerMaxMinutes).AddSeconds(_timerMaxSeconds);
		// When a Spin_Button object exists in the scene, its SpinCDController also recomputes its
		// own cooldown.
		if (GameObject.Find("Spin_Button"))
			GameObject.Find ("Spin_Button").GetComponent<SpinCDController>().SetNextFreeTime ();
		_isFreeTurnAvailable = false;
	}

	private void GiveAwardByAngle()
	{
		// After a spin, _startAngle is a multiple of 30 in (-360, 0], so each case is one sector.
		// A 360 stop gives 0 and pays Sector1, a 330 stop gives -330 and pays Sector2, and so on
		// down to a 30 stop, which gives -30 and pays Sector12. Any other value pays 30.
		switch ((int) _startAngle)
		{
			case 0:
				RewardCoins(Sector1);
				break;
			case -330:
				RewardCoins(Sector2);
				break;
			case -300:
				RewardCoins(Sector3);
				break;
			case -270:
				RewardCoins(Sector4);
				break;
			case -240:
				RewardCoins(Sector5);
				break;
			case -210:
				RewardCoins(Sector6);
				break;
			case -180:
				RewardCoins(Sector7);
				break;
			case -150:
				RewardCoins(Sector8);
				break;
			case -120:
				RewardCoins(Sector9);
				break;
			case -90:
				RewardCoins(Sector10);
				break;
			case -60:
				RewardCoins(Sector11);
				break;
			case -30:
				RewardCoins(Sector12);
				break;
			default:	
				RewardCoins(30);
				break;
		}
	}

	private void ShowTurnButtons()
	{
		// Checked every frame. An available free spin shows and enables the free button.
		// Otherwise, with paid turns disabled, the free button is first activated and then
		// deactivated, so it ends up inactive.
		if (_isFreeTurnAvailable)
		{
			ShowFreeTurnButton();
			EnableFreeTurnButton();
		}
		else if(!_isPaidTurnEnabled)
		{
			ShowFreeTurnButton();
			DisableFreeTurnButton();
		}
		else
		{
			ShowPaidTurnButton();
		}
	}

	private void Update()
	{
		ShowTurnButtons();
		if (_isFreeTurnEnabled)
		{
			UpdateFreeTurnTimer();
		}

		// Everything below animates a spin that is in progress.
		if (!_isStarted) return;

		const float lerpTime = 4f;

		_currentLerpRotationTime += Time.deltaTime;

		// The spin ends once four seconds have passed; _isStarted is cleared in the same step, so
		// the prize is paid a single time.
		if (_currentLerpRotationTime > lerpTime || Circle.transform.eulerAngles.z == _finalAngle)
		{
			_currentLerpRotationTime = lerpTime;
			_isStarted = false;

			// The C# remainder keeps the dividend's sign, so -1890 % 360 is -90. The result is
			// also the next spin's starting angle.
			_startAngle = _finalAngle % 360;

			GiveAwardByAngle();
			StartCoroutine(HideCoinsDelta());
		}
		else
		{
			float t = _currentLerpRotationTime / lerpTime;
			// Smootherstep easing, 6t^5 - 15t^4 + 10t^3, starts and ends at zero speed. For
			// example, t = 0.5 stays 0.5, while t = 0.25 becomes about 0.10.
			t = t*t*t * (t * (6f*t - 15f) + 10f);

			float angle = Mathf.Lerp(_startAngle, _finalAngle, t);
			Circle.transform.eulerAngles = new Vector3(0, 0, angle);
		}
	}

	/// <summary>
	/// Static, so other classes can read the latest prize after this popup is gone.
	/// </summary>
	private static int lastAwardCoins = 0;
	public static int LastAwardCoins{
		get { return lastAwardCoins;}
		set { lastAwardCoins = value; }
	}
	/// <summary>
	/// Adds the prize to the local balance and to the profile through BerryStoreAssistant, shows
	/// the +delta, and sets launch again so the countdown can reappear.
	/// </summary>
	private void RewardCoins(int awardCoins)
	{
		_currentCoinsAmount += awardCoins;
		lastAwardCoins = awardCoins;
		DeltaCoinsText.text = string.Format("+{0}", awardCoins);
		DeltaCoinsText.gameObject.SetActive(true);

		StartCoroutine(UpdateCoinsAmount());
		BerryStoreAssistant.main.Purchase (0, "seed", awardCoins);
		if (GameObject.Find ("MapScene")) {
		}
		launch = true;
		if (GameObject.Find ("UIManager")) {
			GameObject.Find ("UIManager").GetComponent<UIManager>().ShowSpinPrice ();
		}
	}



	private IEnumerator HideCoinsDelta()
	{
		// This is a scaled-time wait, so the +/- label stays up longer when Time.timeScale is
		// below 1.
		yield return new WaitForSeconds(1);
		DeltaCoinsText.gameObject.SetActive(false);
	}

	private IEnumerator UpdateCoinsAmount()
	{
		var elapsedTime = 0f;
		var updateAnimationDuration = 0.5f;

		while (elapsedTime < updateAnimationDuration)
		{
			// Counts the label over half a second, flooring each step. For example, going from 100
			// to 85, Lerp gives 92.5 at the halfway point and the label shows 92.
			CurrentCoinsText.text = Mathf.Floor(Mathf.Lerp(_previousCoinsAmount, _currentCoinsAmount, elapsedTime / updateAnimationDuration)).ToString();
			elapsedTime += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		// Synced so the next count starts from the final value.
		_previousCoinsAmount = _currentCoinsAmount;
		CurrentCoinsText.text = _currentCoinsAmount.ToString();
	}

	private void UpdateFreeTurnTimer()
	{
		if (this._isFreeTurnAvailable) return;

		// These are TimeSpan parts, not totals, and Hours stays within one day. With a 24-hour
		// cooldown, the display reads 23:59:59 right after a spin.
		_timerRemainingHours = (_nextFreeTurnTime - DateTime.Now).Hours;
		_timerRemainingMinutes = (_nextFreeTurnTime - DateTime.Now).Minutes;
		_timerRemainingSeconds = (_nextFreeTurnTime - DateTime.Now).Seconds;

		// Once the due time has passed, every part is zero or negative, so the free spin becomes
		// available and both countdown texts are hidden.
		if (_timerRemainingHours <= 0 && _timerRemainingMinutes <= 0 && _timerRemainingSeconds <= 0)
		{
			NextFreeTurnTimerText.text = "  Ready!"; 
			_isFreeTurnAvailable = true;
			NextFreeTurnTimerText.gameObject.SetActive (false);
			nextTurnText.gameObject.SetActive (false);
		}
		else if(launch)
		{
			NextFreeTurnTimerText.gameObject.SetActive (true);
			nextTurnText.gameObject.SetActive (true);
			NextFreeTurnTimerText.text = "  " + String.Format("{0:00}:{1:00}:{2:00}", _timerRemainingHours, _timerRemainingMinutes, _timerRemainingSeconds);
			_isFreeTurnAvailable = false;
		}
	}

	private void EnableButton(GameObject button)
	{
		button.SetActive(true);
	}

	private void DisableButton(GameObject button)
	{
		button.SetActive(false);
	}

	private void EnableFreeTurnButton()
	{
		EnableButton(FreeTurnButton);
	}

	private void DisableFreeTurnButton()
	{
		DisableButton(FreeTurnButton);
	}

	private void EnablePaidTurnButton()
	{
		EnableButton(PaidTurnButton);
	}

	private void DisablePaidTurnButton()
	{
		DisableButton(PaidTurnButton);
	}

	private void ShowFreeTurnButton()
	{
		FreeTurnButton.gameObject.SetActive(true);
		PaidTurnButton.gameObject.SetActive(false);
	}

	private void ShowPaidTurnButton()
	{
	}


	public void ButtonClickAudio()
	{
	}


}
