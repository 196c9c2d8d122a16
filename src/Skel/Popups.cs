// SKELETON: signatures only; the popups issue replaces this file with real classes in their own files.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Braveland.GameData;

public class ArmyPopup : Popup
{
    protected bool _locked;
    protected bool _tutorial;
}

public class HeroSlotView : MonoBehaviour
{
    public PPButtonBase button;
    public PlayerItemSlot slot;
}

public class HeroItemView : MonoBehaviour
{
    public PPButtonBase iconButton;
    public PPButtonBase itemButton;
    public PPButtonBase sellButton;
    public bool isNew;
    public PPSprite itemImage;
}

public class HeroPopup : Popup
{
    public PPButtonBase okButton;
    public PPButtonBase armyButton;
    public HeroItemsPopup itemsPopupPrototype;
    protected bool _locked;
    protected List<HeroSlotView> _slots = new List<HeroSlotView>();
    protected virtual void StartLogic() { }
    protected IEnumerator WaitForItems(HeroItemsPopup popup) { yield break; }
}

public class HeroItemsPopup : Popup
{
    public PPButtonBase okButton;
    public PlayerItemSlot slot;
    protected List<HeroItemView> _items = new List<HeroItemView>();
    protected HeroItemView _acceptedItem;
}

public class CreditsPopup : Popup { }

public class Tooltip : MonoBehaviour
{
    public PPTextMesh textMesh;
    public string text;
    protected virtual void Configure() { }
    protected virtual void Cleanup() { }
    protected virtual void Invert(bool invertX, bool invertY) { }
    protected virtual void InvertContent(bool invertX, bool invertY) { }
}

public class BattleTutorialMessageArrow : MonoBehaviour
{
    public bool right;
    public bool down;
    public string text;
    public void Close() { }
}
