/*
 * Shows the build menu when an empty building site is selected, and turns a button press into a
 * build request for that site. A SelectedBuildingEntitySet event carrying an EmptySite entity
 * stores it in lastSelectedEmptySite and opens the popup. Any other selection, a ground tap or
 * Cancel closes it. Each building button sends UIBuildingCreateButtonClicked with the stored site
 * and the building's uid, and every Show call announces the new visibility with
 * UIBuildingCreatePopupShown. The stored site is cleared whenever the popup hides, so it must be
 * read before Show(false).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class PopupBuildController : PopupControllerBase {

	/// <summary>
	/// Site the popup was opened for, and null while hidden; it is passed along with every build
	/// request and every shown event.
	/// </summary>
	private Entity lastSelectedEmptySite;

	public override void Initialize () {

		lastSelectedEmptySite = null;

		AddButtonHandler("House", OnHouse);
		AddButtonHandler("Barracks", OnBarracks);
		AddButtonHandler("ArcherTower", OnArcherTower);
		AddButtonHandler("StoneTower", OnStoneTower);
		AddButtonHandler("Farm", OnFarm);
		AddButtonHandler("Tree", OnTree);
		AddButtonHandler("Lumberyard", OnLumberyard);
		AddButtonHandler("Mill", OnMill);
		AddButtonHandler("GoldMine", OnGoldMine);
		AddButtonHandler("GoldMiningCamp", OnGoldMiningCamp);
        AddButtonHandler("Statue", OnStatueClicked);
        AddButtonHandler("MageHouse", OnMageHouseClicked);
        AddButtonHandler("SiegeShop", OnSiegeShopClicked);
		AddButtonHandler("Cancel", ClosePopup);

		// The cost labels use the same uids the click handlers send, e.g. the StoneTower button
		// shows the cost of bldArcherStoneTower.
		UIUtils.ShowCosts(GetButtonGO("House"), BaseVO.GetVO<EntityVO>("bldHouse").CostId);
		UIUtils.ShowCosts(GetButtonGO("Barracks"), BaseVO.GetVO<EntityVO>("bldBarracks").CostId);
		UIUtils.ShowCosts(GetButtonGO("ArcherTower"), BaseVO.GetVO<EntityVO>("bldArcherTower").CostId);
		UIUtils.ShowCosts(GetButtonGO("StoneTower"), BaseVO.GetVO<EntityVO>("bldArcherStoneTower").CostId);
		UIUtils.ShowCosts(GetButtonGO("Farm"), BaseVO.GetVO<EntityVO>("bldFarm").CostId);
		UIUtils.ShowCosts(GetButtonGO("Tree"), BaseVO.GetVO<EntityVO>("bldTree").CostId);
		UIUtils.ShowCosts(GetButtonGO("GoldMine"), BaseVO.GetVO<EntityVO>("bldGoldMine").CostId);
        UIUtils.ShowCosts(GetButtonGO("Statue"), BaseVO.GetVO<EntityVO>("bldStatue").CostId);
        UIUtils.ShowCosts(GetButtonGO("MageHouse"), BaseVO.GetVO<EntityVO>("bldMageHouse").CostId);
        UIUtils.ShowCosts(GetButtonGO("SiegeShop"), BaseVO.GetVO<EntityVO>("bldSiegeShop").CostId);
	}

    private void OnSiegeShopClicked() {
        OnBuildingClicked("bldSiegeShop");
    }

    private void OnMageHouseClicked() {
        OnBuildingClicked("bldMageHouse");
    }

    private void OnMonasteryClicked() {
        OnBuildingClicked("bldMonastery");
    }

    private void OnStatueClicked() {
        OnBuildingClicked("bldStatue");
    }

	private void OnGoldMiningCamp() {
		OnBuildingClicked("bldGoldMiningCamp");
	}

	private void OnGoldMine() {
		OnBuildingClicked("bldGoldMine");
	}

	private void OnMill() {
		OnBuildingClicked("bldMill");
	}

	private void OnLumberyard() {
		OnBuildingClicked("bldLumberyard");
	}

	private void OnTree() {
		OnBuildingClicked("bldTree");
	}

	private void OnFarm() {
		OnBuildingClicked("bldFarm");
	}

	private void OnArcherTower() {
		OnBuildingClicked("bldArcherTower");
	}

	private void OnStoneTower() {
		OnBuildingClicked("bldArcherStoneTower");
	}

	private void OnBarracks() {
		OnBuildingClicked("bldBarracks");
	}

	private void OnHouse() {
		OnBuildingClicked("bldHouse");
	}

	private void OnBuildingClicked(string uid) {
		
		// Sent before Show(false) because hiding clears lastSelectedEmptySite; in the other order
		// the event would carry null instead of the site.
		Context.Me.EventManager.SendEvent(EventId.UIBuildingCreateButtonClicked, lastSelectedEmptySite, uid);

		Show(false);
	}

	public override void RegisterEvents () {
		ObserveEvent(EventId.SelectedBuildingEntitySet);
		ObserveEvent(EventId.GroundTapped);
	}

	public override void OnEvent(EventId eventId, GameEvent args) {
		
		if (eventId == EventId.SelectedBuildingEntitySet) {

			if (args.Entity != null && args.Entity.Has<BuildingComponent>() && args.Entity.Get<BuildingComponent>().BuildingType == BuildingType.EmptySite) {
				lastSelectedEmptySite = args.Entity;
				Show(true);
			}
			else {
				// Hiding comes first so the shown event still carries the site; the reset after it
				// has already been done inside Show.
				Show(false);
				lastSelectedEmptySite = null;
			}

		}
		else if (eventId == EventId.GroundTapped) {
			ClosePopup();
		}

	}

	private void ClosePopup() {
		
		// The close event fires only when the popup was open, so repeated ground taps send it
		// once.
		if (IsVisible) {
			Show(false);
			lastSelectedEmptySite = null;
			Context.Me.EventManager.SendEvent(EventId.UIBuildingCreatePopupCloseClicked);
		}
	}

	public override void Show (bool show) {
		base.Show (show);
		// Sent even when base.Show returned early because the popup was already in the requested
		// state, so listeners can get the same visibility twice.
		Context.Me.EventManager.SendEvent(EventId.UIBuildingCreatePopupShown, lastSelectedEmptySite, show);
		if (!show && lastSelectedEmptySite != null) {
			lastSelectedEmptySite = null;
		}
	}
}
