/*
 * A list row that shows either a ship upgrade or a spinner upgrade, chosen by the category field.
 * SetIndex loads the row's data record from DicShipUpgrade or DicSpinnerUpgrade. UpdateDisplay
 * then fills the name, the icon state, the stat texts and the cost labels from that record.
 * HitItem sends taps on to UiMenuShipUpgrade. Set category before SetIndex, and call SetIndex
 * before UpdateDisplay, because every display method reads the record that SetIndex loaded.
 */
using UnityEngine;

public class UiItemUpgrade : MonoBehaviour {
	/// <summary>
	/// Serves two purposes: it is the key used to fetch the data record, and it is compared with
	/// PlayerInfo's equipped ship or spinner index to decide whether this row is selected.
	/// </summary>
	public int index;
	public InfoShipUpgrade infoShipUpgrade;
	public InfoSpinnerUpgrade infoSpinnerUpgrade;
	/// <summary>
	/// A category other than Ship or Spinner makes every method here do nothing, and Selected then
	/// returns false.
	/// </summary>
	public Category category;

	public UILabel lbShipName;
	public UISprite stIcon;

	public GameObject selected;
	public GameObject locked;
	public GameObject guideLine;

	/// <summary>
	/// Spinner rows reuse the first three labels for different stats and hide the fourth, so these
	/// field names match only the Ship case.
	/// </summary>
	[Header("desc 1")]
	public UILabel lbFighterAtk;
	public UILabel lbFighterRpm;
	public UILabel lbTrooperAtk;
	public UILabel lbTrooperAtkSpd;

	[Header("desc 2")]
	public UILabel lbCostGem;
	public UILabel lbCostPiece;
	public UILabel lbCostGold;

	/// <summary>
	/// Loads only the record for the current category; the other info field keeps whatever it held
	/// before. This does not refresh the labels, so call UpdateDisplay afterwards.
	/// </summary>
	public void SetIndex(int index) {
		this.index = index;

		// data
		switch (category)
		{
		case Category.Ship:
			infoShipUpgrade = DicShipUpgrade.Data(index);
			break;
		case Category.Spinner:
			infoSpinnerUpgrade = DicSpinnerUpgrade.Data(index);
			break;
		default:
			break;
		}
	}

	public void UpdateDisplay()
	{
		UpdateName();
		UpdateIconState();
		UpdateDesc1();
		UpdateDesc2();
	}

	private void UpdateName() {
		switch (category)
		{
		case Category.Ship:
			lbShipName.text = DicLng.Data(infoShipUpgrade.nameCode);
			break;
		case Category.Spinner:
			lbShipName.text = DicLng.Data(infoSpinnerUpgrade.nameCode);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each category resolves to one of three states, and the lock check wins over selection.
	/// Locked rows show the lock overlay, turn off the selection marker and guide line, and use the
	/// "_locked" icon. Unlocked rows that are equipped turn on the marker and guide line and use
	/// the "_selected" icon. All other rows use the plain icon.
	/// </summary>
	private void UpdateIconState() {
		switch (category)
		{
		case Category.Ship:
			if (GmCheck.ShipUpgrade_IsLock(index))
			{
				locked.SetActive(true);

				selected.SetActive(false);
				guideLine.SetActive(false);

				SetIcon("_locked");
			}
			else
			{
				locked.SetActive(false);

				if (Selected())
				{
					selected.SetActive(true);
					guideLine.SetActive(true);
					SetIcon("_selected");
				}
				else
				{
					selected.SetActive(false);
					guideLine.SetActive(false);
					SetIcon(string.Empty);
				}
			}
			break;
		case Category.Spinner:
			if (GmCheck.SpinnerUpgrade_IsLock(index))
			{
				locked.SetActive(true);

				selected.SetActive(false);
				guideLine.SetActive(false);

				SetIcon("_locked");
			}
			else
			{
				locked.SetActive(false);

				if (Selected())
				{
					selected.SetActive(true);
					guideLine.SetActive(true);
					SetIcon("_selected");
				}
				else
				{
					selected.SetActive(false);
					guideLine.SetActive(false);
					SetIcon(string.Empty);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The sprite name is the record's iconName plus the suffix. For example, an iconName of "a"
	/// with "_locked" gives "a_locked". MakePixelPerfect then resizes the NGUI sprite to the new
	/// sprite's own dimensions.
	/// </summary>
	private void SetIcon(string addString)
	{
		string iconName = string.Empty;
		switch (category)
		{
		case Category.Ship:
			iconName = infoShipUpgrade.iconName;
			break;
		case Category.Spinner:
			iconName = infoSpinnerUpgrade.iconName;
			break;
		default:
			break;
		}

		if (!string.IsNullOrEmpty(addString))
		{	
			stIcon.spriteName = iconName + addString;
			stIcon.MakePixelPerfect();
		}
		else
		{
			stIcon.spriteName = iconName;
			stIcon.MakePixelPerfect();
		}
	}

	/// <summary>
	/// A row counts as selected when its index equals the index the player has equipped for that
	/// category.
	/// </summary>
	private bool Selected()
	{
		switch (category)
		{
		case Category.Ship:
			return PlayerInfo.Ins.shipIndex == index;
		case Category.Spinner:
			return PlayerInfo.Ins.spinnerIndex == index;
		default:
			return false;
		}
	}

	/// <summary>
	/// The fourth label is switched back on in the Ship case because the Spinner case turns it off.
	/// </summary>
	private void UpdateDesc1()
	{
		switch (category)
		{
		case Category.Ship:
			lbFighterAtk.text = GameDesc.ShipUpgradeDescFighterAtk(infoShipUpgrade);
			lbFighterRpm.text = GameDesc.ShipUpgradeDescFighterRpm(infoShipUpgrade);
			lbTrooperAtk.text = GameDesc.ShipUpgradeDescTrooperAtk(infoShipUpgrade);

			lbTrooperAtkSpd.gameObject.SetActive(true);
			lbTrooperAtkSpd.text = GameDesc.ShipUpgradeDescTrooperAtkSpd(infoShipUpgrade);
			break;
		case Category.Spinner:
			lbFighterAtk.text = GameDesc.SpinnerUpgradeDescFighterRpm(infoSpinnerUpgrade);
			lbFighterRpm.text = GameDesc.SpinnerUpgradeDescFeverGauge(infoSpinnerUpgrade);
			lbTrooperAtk.text = GameDesc.SpinnerUpgradeDescBlastGauge(infoSpinnerUpgrade);

			lbTrooperAtkSpd.gameObject.SetActive(false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each of the three costs is formatted with PUtil.ToMoney and given an "x" prefix.
	/// </summary>
	private void UpdateDesc2()
	{
		switch (category)
		{
		case Category.Ship:
			PaymentInfo cost = GameCost.ShipUpgrade(infoShipUpgrade);
			lbCostGem.text = "x" + PUtil.ToMoney(cost.gem);
			lbCostPiece.text = "x" + PUtil.ToMoney(cost.piece);
			lbCostGold.text = "x" + PUtil.ToMoney(cost.gold);			
			break;
		case Category.Spinner:
			// The cost variable is declared in the Ship section. All switch sections share one
			// scope, so this section assigns to that same variable.
			cost = GameCost.SpinnerUpgrade(infoSpinnerUpgrade);
			lbCostGem.text = "x" + PUtil.ToMoney(cost.gem);
			lbCostPiece.text = "x" + PUtil.ToMoney(cost.piece);
			lbCostGold.text = "x" + PUtil.ToMoney(cost.gold);			
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The click sound plays first. The row then hands only its index to UiMenuShipUpgrade, which
	/// decides what the tap does.
	/// </summary>
	public void HitItem() {
		PUi.ins.PlayAudioClick();
		switch (category) {
		case Category.Ship:
			UiMenuShipUpgrade.ins.HitItemShipUpgrade(index);
			break;
		case Category.Spinner:
			UiMenuShipUpgrade.ins.HitItemSpinnerUpgrade(index);
			break;
		default:
			break;
		}
	}
}
