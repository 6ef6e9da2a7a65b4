/*
 * Describes one purchasable item as a ScriptableObject asset: its type, prices, XP requirement,
 * base stats and the upgrades that can modify it. Owned quantity is kept not on the asset but in
 * StorageUtil under the asset's name, so every ownership check reads storage. The effective-stat
 * getters add the effective values of owned upgrades to the item's own value, recursing through
 * nested upgrades. Purchase checks combine currency from Economy with the XP lock.
 */
using UnityEngine;

public class VirtualGoodData : ScriptableObject
{
    public enum VirtualGoodType
    {
        PrimaryPistol,
        AltWeapon,
        Suite,
        Goggles,
        Gadget,
        Upgrade,
    };

    public VirtualGoodType itemType;
    public string itemName;
    public string description;

    public int startQuantity;
    public int maxQuantity = 1;
    public float required_xp;
    public int priceC1;
    public int priceC2;

    public float armor;
    public float stealthSpeed;
    public float power;
    public float accuracy;

    public float range;
    public float fireRate;
    public float reloadTime;

    public int magSize;
    public int magCount;
    public bool silenced;

    public static float attributeUnit = 1.0f;
    public static int maxUnit = 50;

    /// <summary>
    /// Upgrades may have upgrades of their own, and the effective getters walk this tree
    /// recursively. For an owned item it must be non-null and free of cycles.
    /// </summary>
    public VirtualGoodData[] upgrades;

    public int GetQuantity()
    {
        // The key is the asset name, so assets with the same name share one stored count; items
        // never saved read 0.
        return StorageUtil.GetValueInt(name, 0);
    }

    public bool IsEffectivelySilenced()
    {
        // Unowned items are never silenced, even when silenced is set.
        if (GetQuantity() > 0)
        {
            if (silenced) return true;

            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0)
                {
                    if (upgrade.IsEffectivelySilenced()) return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns its own magSize plus the effective sizes of owned upgrades, or 0 if unowned. For
    /// example, 12 with an owned +4 upgrade that has no upgrades of its own gives 16.
    /// </summary>
    public int GetEffectiveMagSize()
    {
        int size = 0;
        if (GetQuantity() > 0)
        {
            size = magSize;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) size += upgrade.GetEffectiveMagSize();
            }
        }

        return size;
    }

    public int GetEffectiveMagCount()
    {
        int count = 0;
        if (GetQuantity() > 0)
        {
            count = magCount;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) count += upgrade.GetEffectiveMagCount();
            }
        }

        return count;
    }

    public float GetEffectiveStealthSpeed()
    {
        float speed = 0;
        if (GetQuantity() > 0)
        {
            speed = stealthSpeed;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) speed += upgrade.GetEffectiveStealthSpeed();
            }
        }

        return speed;
    }

    public float GetEffectiveArmor()
    {
        float armour = 0;
        if (GetQuantity() > 0)
        {
            armour = armor;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) armour += upgrade.GetEffectiveArmor();
            }
        }

        return armour;
    }

    public float GetEffectiveAccuracy()
    {
        float eff = 0;
        if (GetQuantity() > 0)
        {
            eff = accuracy;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) eff += upgrade.GetEffectiveAccuracy();
            }
        }

        return eff;
    }

    public float GetEffectiveReloadTime()
    {
        float eff = 0;
        if (GetQuantity() > 0)
        {
            eff = reloadTime;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) eff += upgrade.GetEffectiveReloadTime();
            }
        }

        return eff;
    }

    public float GetEffectiveFireRate()
    {
        float eff = 0;
        if (GetQuantity() > 0)
        {
            eff = fireRate;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) eff += upgrade.GetEffectiveFireRate();
            }
        }

        return eff;
    }

    public float GetEffectiveRange()
    {
        float eff = 0;
        if (GetQuantity() > 0)
        {
            eff = range;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) eff += upgrade.GetEffectiveRange();
            }
        }

        return eff;
    }

    public float GetEffectivePower()
    {
        float eff = 0;
        if (GetQuantity() > 0)
        {
            eff = power;
            foreach (var upgrade in upgrades)
            {
                if (upgrade.GetQuantity() > 0) eff += upgrade.GetEffectivePower();
            }
        }

        return eff;
    }

    public void AddQuantity(int num = 1)
    {
        // Zero or negative amounts are ignored, so this call cannot lower the quantity.
        if (num <= 0) return;

        StorageUtil.SetValueInt(name, GetQuantity() + num);
    }

    public void DepleteQuantity(int num = 1)
    {
        if (num <= 0) return;

        StorageUtil.SetValueInt(name, GetQuantity() - num);
    }

    /// <summary>
    /// Quantity is added first. Payment then comes from cash if the cash price is set and
    /// affordable, otherwise from diamonds, in the same test order as HasCurrencyToBuy.
    /// </summary>
    public void Buy(int num = 1)
    {
        if (CanBuy(num))
        {
            AddQuantity(num);

            if (priceC1 > 0 && (priceC1 * num) <= Economy.GetCash())
            {
                Economy.SpendCash(num * priceC1);
            }
            else if (priceC2 > 0 && (priceC2 * num) <= Economy.GetDiamonds())
            {
                Economy.SpendDiamonds(num * priceC2);
            }
        }
    }

    public bool HasCurrencyToBuy(int num = 1)
    {
        // Cost is price times num. With priceC1 100 and num 2, cash of 150 fails this test, and
        // the diamond price is tried next.
        if (priceC1 > 0 && (priceC1 * num) <= Economy.GetCash())
        {
            return true;
        }
        else if (priceC2 > 0 && (priceC2 * num) <= Economy.GetDiamonds())
        {
            return true;
        }

        return false;
    }

    public bool HasMaxQuantity()
    {
        // True only when the stored quantity equals maxQuantity exactly.
        return maxQuantity == GetQuantity();
    }

    public bool IsXpLocked()
    {
        // Locked while Economy's XP is below required_xp; at exactly required_xp the item unlocks.
        if (Economy.GetXp() < required_xp) return true;

        return false;
    }

    public bool CanBuy(int num = 1)
    {
        return HasCurrencyToBuy(num) && !IsXpLocked();
    }
}
