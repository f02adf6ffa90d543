/*
 * Maps the six space-gem store products to a 1-based pack index and a gem count, adding any sale
 * bonus percent the server info supplies. Pack size finds the index, asks for that pack's bonus,
 * then scales the base amount.
 */
using UnityEngine;

public static class IAPProductDefinitions 
{
	public static int SpaceGemGetNumPacks()
	{
		return 6;
	}	
	
	public static int SpaceGemGetPackIndexFromProduct(string productName)
	{
		if(productName == "SpaceGemsPack1")return 1;
		if(productName == "SpaceGemsPack2")return 2;
		if(productName == "SpaceGemsPack3")return 3;
		if(productName == "SpaceGemsPack4")return 4;
		if(productName == "SpaceGemsPack5")return 5;
		if(productName == "SpaceGemsPack6")return 6;
		return 0;
	}
	
	public static int SpaceGemGetPackSize(string productName)
	{
		int bonusPercent = SpaceGemGetCurrentBonusPercent( SpaceGemGetPackIndexFromProduct(productName));
		int result = 0;
		if(productName == "SpaceGemsPack1")result = 100;
		if(productName == "SpaceGemsPack2")result = 550;
		if(productName == "SpaceGemsPack3")result = 1200;
		if(productName == "SpaceGemsPack4")result = 2500;
		if(productName == "SpaceGemsPack5")result = 5200;
		if(productName == "SpaceGemsPack6")result = 11000;
		
		if(bonusPercent > 0)
		{
			// The bonus rounds up: pack 2 (550 gems) at 15% gives 550 + ceil(82.5) = 633.
			result += Mathf.CeilToInt(result * (bonusPercent * 0.01f));
		}

		return result;
	}
	
	public static int SpaceGemGetCurrentBonusPercent(int packIndex)
	{
		CommsManager.ServerInfoData serverInfoData = CommsManager.GetServerInfoData();
		if(serverInfoData != null)
		{
			// Unknown products give index 0 and so no bonus; missing server data or a bonus
			// outside 0–100 also counts as no bonus.
			if(packIndex > 0 && packIndex <= serverInfoData.saleBonus.Length)
			{
				if(serverInfoData.saleBonus[packIndex-1] >= 0 && serverInfoData.saleBonus[packIndex-1] <= 100)
					return serverInfoData.saleBonus[packIndex-1];
			}
		}

		return 0;
	}


}
