/*
 * Checks a pet's purchase and its paid one-key upgrade against PetManager state and the events
 * dispatched, and checks that adding an ObjectPool component loads skill data into a static array.
 */
using PetSystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PetAndRunTests
{
	[Fact]
	public void ABoughtPetLevelsUpAndAPaidOneKeyUpgradeEvolvesIt()
	{
		Host host = Menu.Host;
		var events = new List<GameEvent>();
		OnGameEvent listener = (sender, evt) => events.Add(evt);
		// Both event kinds go into one list, and both listeners are removed in finally so they do
		// not outlive the test.
		GameEventDispatcher.addListener(PetUpgradeEvent.EVENT_TAG, listener);
		GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, listener);
		PetManager pets = PetManager.SharedPetManager();
		ItemID pet = (ItemID)33;
		try
		{
			Assert.False(pets.hasOwnedPet(pet));
			ItemManager.instance.AddItem(pet, 1);
			Assert.True(pets.hasOwnedPet(pet));
			Assert.Equal(1, pets.getPet(pet).m_Level);
			Assert.Contains(events, e => e is ItemUpgradeEvent u && u.itemId == pet);

			int stage = pets.getPet(pet).EvolveLevel;
			// The one-key upgrade acts on the pet stored under PET_ID, so the id is stored first
			// and reset to -1 afterwards.
			GameDataManager.setVal(G_DataType.PET_ID, (int)pet);
			PaymentSdk.Paid = true;
			ModelLevel_ReadDatas.self.Data_interface.getInterface().OneKeyUpgradePet(() => { });
			host.Run("tap NoticeUI.OnConfirm");
			host.Wait(0.1f);
			Assert.Equal(stage + 1, pets.getPet(pet).EvolveLevel);
			Assert.Contains(events, e => e is PetUpgradeEvent u && u.petId == (int)pet && u.isEvolve);
		}
		finally
		{
			PaymentSdk.Paid = false;
			GameDataManager.setVal(G_DataType.PET_ID, -1);
			GameEventDispatcher.removeListener(PetUpgradeEvent.EVENT_TAG, listener);
			GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, listener);
		}
	}

	[Fact]
	public void TheObjectPoolImportsTheSkillXmlOfTheRoleModels()
	{
		Host host = Menu.Host;
		// Clearing the static array first means the checks see only what adding the component
		// loads, and the object can be destroyed at once because the array outlives it.
		ObjectPool.skillControl = null;
		GameObject pool = new GameObject("ObjectPool");
		pool.AddComponent<ObjectPool>();
		Object.DestroyImmediate(pool);
		Assert.Equal(19, ObjectPool.skillControl.Length);
		Assert.Contains(ObjectPool.skillControl, s => s.isPetSkill && s.skillName == "skill_pet_attack");
	}
}
