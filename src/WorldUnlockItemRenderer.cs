/*
 * Draws a WorldUnlockItem. SetData sets the label from a language id built from varName, then
 * replaces the icon in IconContainer with either the item's own icon resource or LOCKED_ICON.
 * _Init must have found the Label and IconContainer children first.
 */
using UnityEngine;

public class WorldUnlockItemRenderer : MenuItemRenderer
{
    private UILabel label;

    protected GameObject iconContainer;

    protected override void _Init()
    {
        label = WBTools.FindInChildrenByName<UILabel>(gameObject, "Label");
        iconContainer = WBTools.FindChildByName(gameObject, "IconContainer");
    }

    protected override void _Cleanup()
    {
    }

	public override void SetData(DataItem menuItem)
	{
        base.SetData(menuItem);

        // update title
        if (label != null)
        {
            // Language ids append directly, with no separator: varName W2 gives W2WORLD_UNLOCKED
            // or W2WORLD_LOCKED.
            if (worldUnlockItem.unlocked)
            {
                label.text = Singleton<LanguageManager>.Instance.GetById(worldUnlockItem.varName + "WORLD_UNLOCKED");
            }
            else
            {
                label.text = Singleton<LanguageManager>.Instance.GetById(worldUnlockItem.varName + "WORLD_LOCKED");
            }
        }

        _AddIcon();
	}

	protected virtual void _AddIcon()
	{
		// load resource
		string iconResourceName;
		if (worldUnlockItem.unlocked)
		{
			// The icon name does use an underscore: varName W2 looks up W2_ICON.
			iconResourceName = Singleton<ResourceManager>.Instance.GetResourceByName(worldUnlockItem.varName + "_ICON");
		}
		else
		{
			iconResourceName = Singleton<ResourceManager>.Instance.GetResourceByName("LOCKED_ICON");
		}
		
        // The icon of an earlier SetData is replaced, not stacked.
        foreach (GameObject oldIcon in WBTools.GetChildGameObjects(iconContainer))
        {
            Destroy(oldIcon);
        }

        // When ResourceManager returns null, the container is left empty after the old icon is
        // removed.
        if (iconResourceName != null)
        {
            GameObject iconGO = NGUITools.AddChild(iconContainer, (GameObject)Resources.Load(iconResourceName, typeof(GameObject)));
            _RemoveUIPanels(iconGO);

            // The icon takes this renderer's layer so the same camera draws it.
            WBTools.SetLayerRecursively(iconGO, gameObject.layer);
        }
	}

    protected WorldUnlockItem worldUnlockItem
    {
        // Null when the current item is not a WorldUnlockItem.
        get { return _menuItem as WorldUnlockItem; }
    }
}
