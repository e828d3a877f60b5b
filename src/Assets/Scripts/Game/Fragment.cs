/*
 * A serializable collection record for one hero or weapon, identified by Type and BaseID.
 * FragmentUtils splits each fragment id into a base id and a piece number, and the record checks
 * both before accepting the fragment. Hero fragments accumulate as a count. Weapon fragments set
 * one of four per-piece flags.
 */
using System;

[Serializable]
public class Fragment
{
	public Fragment_Type Type;

	public int BaseID;

	public int HeroFragmentNum;

	/// <summary>
	/// Four per-piece flags, each set to 1 when collected; adding the same piece again leaves it at
	/// 1.
	/// </summary>
	public int[] WeaponFragmentNum;

	public Fragment(Fragment_Type type ,int baseID)
	{
		this.Type	= type;
		this.BaseID = baseID;
		this.HeroFragmentNum  = 0;
		this.WeaponFragmentNum = new int[4];
		for(int index=0;index<WeaponFragmentNum.Length;index++)
		{
			this.WeaponFragmentNum[index] = 0;
		}
	}

	public void AddWeaponFragment(int fragmentID)
	{
		if(Type.Equals(Fragment_Type.Weapon))
		{
			// Turns the 1-based piece number from FragmentUtils into a slot, so piece 2 lands in
			// slot 1.
			int FID = FragmentUtils.GetWhichFragment(fragmentID) - 1;
			if(FID > 3)
			{
				UnityEngine.Debug.LogError("This is Error Weapon Fragment" + fragmentID);
				return;
			}
			int BID = FragmentUtils.GetFragmentBaseID(fragmentID);
			if(BID != BaseID)
			{
				UnityEngine.Debug.LogError("This is not this Weapon's Fragment:BaseID:"+BaseID+" fragmentID:"+fragmentID);
				return;
			}
			WeaponFragmentNum[FID] = 1;
		}
		else
		{
			UnityEngine.Debug.LogError("This is not Weapon Fragment");
		}

	}

	public void AddHeroFragment(int fragmentID,int Amount)
	{
		if(Type.Equals(Fragment_Type.Hero))
		{
			int BID = FragmentUtils.GetFragmentBaseID(fragmentID);

			if(BID != BaseID)
			{
				UnityEngine.Debug.LogError("This is not this Hero's Fragment:BaseID:"+BaseID+" fragmentID:"+fragmentID);
				return;
			}
			// Amount is added as given, so hero fragments build up as a count, unlike the weapon
			// flags.
			HeroFragmentNum += Amount;
		}
		else
		{
			UnityEngine.Debug.LogError("This is not Hero Fragment");
		}
	}
}
