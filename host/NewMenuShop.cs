// The town scene's shop: ShopManage on "ShopPanel" with its four pages, the purchase window ShopMessageWindowManager
// ("ShopWindowMessage", active at load so that its Start finds the buttons) and the SP buyer's ShopCharacterArray.
using UnityEngine;

public static partial class Scenes
{
	static partial void NewMenuShop(GameObject root)
	{
		// Prefabs ShopManage and ShopCharacterArray copy: active templates under a hidden holder, so that their copies are active.
		Transform prefabs = Obj("ShopPrefabs", root.transform).transform;
		prefabs.gameObject.SetActive(false);

		GameObject panel = ShopFind(root, "ShopPanel");
		ShopManage shop = panel.AddComponent<ShopManage>();
		shop.CoinPage = ShopPage(root, "ShopCoinDraggablePanel");
		shop.SPPage = ShopPage(root, "ShopSPDraggablePanel");
		shop.APPage = ShopPage(root, "ShopAPDraggablePanel");
		shop.SPBoostPage = ShopPage(root, "ShopSPBoostDraggablePanel");
		shop.CoinSprite = MenuButton("CoinTab", panel.transform, panel, "CoinPageChange").AddComponent<UISprite>();
		shop.SPSprite = MenuButton("SPTab", panel.transform, panel, "SPPageChange").AddComponent<UISprite>();
		shop.APSprite = MenuButton("APTab", panel.transform, panel, "APPageChange").AddComponent<UISprite>();
		shop.SPBoostSprite = MenuButton("SPBoostTab", panel.transform, panel, "SPBoostPageChange").AddComponent<UISprite>();
		Label("Label-ShopCoinTag", shop.CoinSprite.transform, "");
		Label("Label-ShopSPTag", shop.SPSprite.transform, "");
		Label("Label-ShopAPTag", shop.APSprite.transform, "");
		Label("Label-ShopSPBoostTag", shop.SPBoostSprite.transform, "");
		Label("Label-ShopTitle", panel.transform, "");
		shop.NextButton = MenuButton("NextButton", panel.transform, panel, "NextCenterButtonDown");
		shop.PreviousButton = MenuButton("PreviousButton", panel.transform, panel, "PreviousCenterButtonDown");
		shop.ItemSprite = Obj("ItemSprite", panel.transform);
		shop.ItemSprite.AddComponent<UISprite>();
		GameObject bottom = Obj("BottomGroup", panel.transform);	// hidden while the purchase window is up
		Label("Label-ShopItemName", bottom.transform, "");
		Label("Label-ShopItemProfile", bottom.transform, "");
		shop.DraggablePageCollider = Obj("DraggablePageCollider", panel.transform);
		shop.DraggablePageCollider.AddComponent<BoxCollider>();
		shop.DraggablePageCollider.AddComponent<UIDragPanelContents>();
		shop.ParticleObj = Obj("ParticleObj", panel.transform);
		shop.DragItem = ShopCard("DragItem", prefabs, false);
		shop.ExtraDragItem = ShopCard("ExtraDragItem", prefabs, true);

		// The purchase window: item, "balance -/+ price", result; Yes / No, then OK.
		GameObject window = ShopFind(root, "ShopWindowMessage");
		shop.ShopMessagePanel = window;
		window.AddComponent<ShopMessageWindowManager>();
		Obj("ItemSprite", window.transform).AddComponent<UISprite>();
		foreach (string name in new[] { "Label-ShopMessageTitle", "Label-ShopMessageItem", "Label-ShopMessagePlus", "Label-ShopMessageResult" }) Label(name, window.transform, "");
		GameObject buttons = Obj("ButtonGroup", window.transform);
		foreach (string name in new[] { "YesButton", "NoButton", "OKButton" }) MenuButton(name, buttons.transform, window, name + "Down");

		// SP is bought for a character: the picker grid, the chosen one's read-out, Buy and Back.
		GameObject characters = ShopFind(root, "ShopCharacterPanel");
		ShopCharacterArray array = characters.AddComponent<ShopCharacterArray>();
		array.ShopPanel = panel;
		array.ShopMessagePanel = window;
		array.ItemGroup = Obj("ItemGroup", ShopFind(root, "ShopCharacterDraggablePanel").transform);
		array.LabelGroup = Obj("LabelGroup", characters.transform);
		array.CharacterIcon = Obj("CharacterIcon", characters.transform);
		array.CharacterIcon.AddComponent<UISprite>();
		array.CharacterIcon.SetActive(false);	// no character chosen yet
		Label("Label-ShopCharacterTitle", characters.transform, "");
		foreach (string name in new[] { "Name", "HP", "ATK", "SP" }) Label("Label-ShopCharacter" + name, array.LabelGroup.transform, "");
		MenuButton("BuyButton", array.LabelGroup.transform, characters, "BuyButtonDown");
		MenuButton("BackButton", array.LabelGroup.transform, characters, "BackButtonDown");
		GameObject tile = MenuButton("DragCharacterItem", prefabs, null, "CharacterButtonDown");
		ShopCharacterInfo info = tile.AddComponent<ShopCharacterInfo>();
		info.CharacterIcon = Obj("CharacterIcon", tile.transform).AddComponent<UISprite>();
		info.AttributionIcon = Obj("AttributionIcon", tile.transform).AddComponent<UISprite>();
		array.DragCharacterItem = tile;
	}

	// A page: the panel dragged sideways, its tween, and the "Group" of cards that UICenterOnChild pages through.
	static GameObject ShopPage(GameObject root, string name)
	{
		GameObject page = ShopFind(root, name);
		page.AddComponent<UIDraggablePanel>();
		Obj("Group", page.transform).AddComponent<UICenterOnChild>();
		return page;
	}

	// A card of ShopItemInfo (tapping it buys); the extra one also shows the free bonus.
	static GameObject ShopCard(string name, Transform parent, bool extra)
	{
		GameObject card = MenuButton(name, parent, null, "BuyThisItem");
		card.AddComponent<UIDragPanelContents>();
		card.AddComponent<ShopItemInfo>();
		Label("ShopItemLabel", card.transform, "");
		Obj("ShopItemIcon", card.transform).AddComponent<UISprite>();
		GameObject price = Obj("PriceGroup", card.transform);
		Label("CurrencyLabel", price.transform, "");
		Label("ShopPriceLabel", price.transform, "");
		Obj("CurrencySprite", price.transform).AddComponent<UISprite>();
		Label("Label", Obj("SpecialPriceGroup", card.transform).transform, "");
		if (extra) {
			Label("ShopItemLabel_Free", card.transform, "");
			Obj("ShopItemIcon_Free", card.transform).AddComponent<UISprite>();
		}
		return card;
	}

	// A panel that MainMenuManage fades: the core's, else made here.
	static GameObject ShopFind(GameObject root, string name)
	{
		Transform t = root.transform.FindChild(name);
		return t != null ? t.gameObject : Panel(name, root.transform);
	}
}
