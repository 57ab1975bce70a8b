/*
 * Picks a quality tier lazily, on the first read of CurrentQuality, from system memory, graphics
 * memory and a fixed device list. If SetQualityByScreenWidth ran first, its screen-width tier is
 * kept instead.
 */
using UnityEngine;

public class QualityManager {

	static bool hasInit;
	static Quality currentQuality = Quality.Low;
	public static Quality CurrentQuality
	{
		get
		{
			if(!hasInit) DetectQuality();
			return currentQuality;
		}
	}
	

	private static void DetectQuality()
	{
		hasInit = true;
		Quality memQ = GetMemoryQuality();
		Quality gMemQ = GetGMemoryQuality();

		// When the graphics tier ranks below the memory tier, the result is the memory tier's enum
		// value minus 100.
		if(gMemQ < memQ)
		{
			currentQuality = memQ-100;
		}
		else
		{
			currentQuality = memQ;
		}
		
		// Four listed device models are always set to Worst, overriding the memory result.
		switch(SystemInfo.deviceModel)
		{
			case "GT-P5110":
			case "XT910":
			case "Galaxy Nexus":
			case "GT-P3110":
			currentQuality = Quality.Worst;
			break;
		}

	}

	public static Quality GetMemoryQuality()
	{
		// Sizes are in megabytes: 700 gives Medium, and 900 or more gives High.
		int mem = SystemInfo.systemMemorySize;
		if(mem< 300)
		{
			return Quality.Worst;
		}
		if(mem<500)
		{
			return Quality.Low;
		}
		if(mem<900)
		{
			return Quality.Medium;
		}
		return Quality.High;
	}
	
	public static Quality GetGMemoryQuality()
	{
		int mem = SystemInfo.graphicsMemorySize;
		if(mem<128)
		{
			return Quality.Worst;
		}
		if(mem<130)
		{
			return Quality.Low;
		}
		if(mem<300)
		{
			return Quality.Medium;
		}
		return Quality.High;
	}

    public static void SetQualityByScreenWidth()
    {
        hasInit = true;
        if(Screen.width < 800)
        {
            currentQuality = Quality.Low;
        }
        else if(Screen.width < 1000)
        {
            currentQuality = Quality.Medium;
        }
        else
        {
            currentQuality = Quality.High;
        }
    }
}
