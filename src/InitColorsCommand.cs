/*
 * Defines per-level color palettes: eight ColorLevel objects, LEVEL_0 through LEVEL_6 plus
 * LEVEL_LOOP, each filled with the same named color slots and then handed to the ColorManager in
 * level order. Seven slots appear in every level, and SUNRAYS is set for all but LEVEL_LOOP.
 * Consecutive levels are mostly chained, because a level's BACKGROUND_BOTTOM usually repeats the
 * previous level's BACKGROUND_TOP.
 */
using UnityEngine;

public class InitColorsCommand : AbstractCommand
{
	
	public InitColorsCommand ()
	{
	}
	
	public override void Execute ()
	{
		// world 1

		// ------- WORLD_1 -------------

		ColorLevel world1Color = new ColorLevel("LEVEL_0");
		// Channels are written as 0-255 values divided by 255f to get Unity's 0-1 floats, so
		// 116/255f is about 0.455 and 1f stands for 255. The f suffix makes this float division;
		// 116/255 alone would be integer 0. With three arguments, alpha stays at 1.
		world1Color.AddColor("BACKGROUND_BOTTOM", new Color(116/255f, 129/255f, 211/255f));
		world1Color.AddColor("BACKGROUND_TOP", new Color(109/255f, 240/255f, 253/255f));
		world1Color.AddColor("CLOUD_BACK", new Color(148/255f, 193/255f, 239/255f));
		world1Color.AddColor("CLOUD_FRONT", new Color(171/255f, 201/255f, 242/255f));
		// The fourth argument is alpha. BRICK_BEAM alpha is 0.28 here and in LEVEL_1, LEVEL_2 and
		// LEVEL_5, 0.2 in LEVEL_3, and 0.14 in LEVEL_4, LEVEL_6 and LEVEL_LOOP.
		world1Color.AddColor("BRICK_BEAM", new Color(212/255f, 254/255f, 255/255f, 0.28f));
		world1Color.AddColor("CHECKPOINT", new Color(161/255f, 245/255f, 253/255f));
		// SUNRAYS alpha changes per level: 0.72 in LEVEL_0, LEVEL_1 and LEVEL_5, 0.49 in LEVEL_2,
		// 0.17 in LEVEL_3, and 0.36 in LEVEL_4 and LEVEL_6.
		world1Color.AddColor("SUNRAYS", new Color(191/255f, 249/255f, 1f, 0.72f));
		// CHECKPOINT and FRIEND_SCORES get the same color in every level of this command.
		world1Color.AddColor("FRIEND_SCORES", new Color(161/255f, 245/255f, 253/255f));
		
		// ------- WORLD_2 -------------

		ColorLevel world2Color = new ColorLevel("LEVEL_1");
		// Same value as LEVEL_0's BACKGROUND_TOP, which continues the chain from the previous
		// level.
		world2Color.AddColor("BACKGROUND_BOTTOM", new Color(109/255f, 240/255f, 253/255f));
		world2Color.AddColor("BACKGROUND_TOP", new Color(92/255f, 225/255f, 145/255f));
		world2Color.AddColor("CLOUD_BACK", new Color(99/255f, 233/255f, 165/255f));
		world2Color.AddColor("CLOUD_FRONT", new Color(178/255f, 1f, 220/255f));
		world2Color.AddColor("BRICK_BEAM", new Color(220/255f, 251/255f, 241/255f, 0.28f));
		world2Color.AddColor("CHECKPOINT", new Color(208/255f, 1f, 197/255f));
		world2Color.AddColor("SUNRAYS", new Color(191/255f, 249/255f, 1f, 0.72f));
		world2Color.AddColor("FRIEND_SCORES", new Color(208/255f, 1f, 197/255f));
		
		// ------- WORLD_3 -------------

		ColorLevel world3Color = new ColorLevel("LEVEL_2");
		world3Color.AddColor("BACKGROUND_BOTTOM", new Color(92/255f, 225/255f, 145/255f));
		world3Color.AddColor("BACKGROUND_TOP", new Color(1f, 224/255f, 116/255f));
		world3Color.AddColor("CLOUD_BACK", new Color(89/255f, 218/255f, 134/255f));
		world3Color.AddColor("CLOUD_FRONT", new Color(209/255f, 237/255f, 143/255f));
		world3Color.AddColor("BRICK_BEAM", new Color(1f, 1f, 220/255f, 0.28f));
		world3Color.AddColor("CHECKPOINT", new Color(254/255f, 1f, 179/255f));
		world3Color.AddColor("SUNRAYS", new Color(251/255f, 1f, 191/255f, 0.49f));
		world3Color.AddColor("FRIEND_SCORES", new Color(254/255f, 1f, 179/255f));

		// ------- WORLD_4 -------------
		ColorLevel world4Color = new ColorLevel("LEVEL_3");
		world4Color.AddColor("BACKGROUND_BOTTOM", new Color(1f, 224/255f, 116/255f));
		world4Color.AddColor("BACKGROUND_TOP", new Color(245/255f, 168/255f, 86/255f));
		world4Color.AddColor("CLOUD_BACK", new Color(253/255f, 173/255f, 86/255f));
		world4Color.AddColor("CLOUD_FRONT", new Color(244/255f, 216/255f, 140/255f));
		world4Color.AddColor("BRICK_BEAM", new Color(254/255f, 1f, 232/255f, 0.2f));
		world4Color.AddColor("CHECKPOINT", new Color(1f, 240/255f, 188/255f));
		world4Color.AddColor("SUNRAYS", new Color(251/255f, 1f, 191/255f, 0.17f));
		world4Color.AddColor("FRIEND_SCORES", new Color(1f, 240/255f, 188/255f));
		
		// ------- WORLD_5 -------------
		ColorLevel world5Color = new ColorLevel("LEVEL_4");
		world5Color.AddColor("BACKGROUND_BOTTOM", new Color(245/255f, 168/255f, 86/255f));
		world5Color.AddColor("BACKGROUND_TOP", new Color(246/255f, 74/255f, 123/255f));
		world5Color.AddColor("CLOUD_BACK", new Color(246/255f, 130/255f, 84/255f));
		world5Color.AddColor("CLOUD_FRONT", new Color(253/255f, 187/255f, 109/255f));
		world5Color.AddColor("BRICK_BEAM", new Color(1f, 243/255f, 212/255f, 0.14f));
		world5Color.AddColor("CHECKPOINT", new Color(1f, 205/255f, 108/255f));
		world5Color.AddColor("SUNRAYS", new Color(1f, 241/255f, 211/255f, 0.36f));
		world5Color.AddColor("FRIEND_SCORES", new Color(1f, 205/255f, 108/255f));
		
		// ------- WORLD_6 -------------
		ColorLevel world6Color = new ColorLevel("LEVEL_5");
		// LEVEL_5 breaks the chain: its bottom is a new color, while its BACKGROUND_TOP repeats
		// LEVEL_4's top instead of moving on.
		world6Color.AddColor("BACKGROUND_BOTTOM", new Color(191/255f, 19/255f, 80/255f));
		world6Color.AddColor("BACKGROUND_TOP", new Color(246/255f, 74/255f, 123/255f));
		world6Color.AddColor("CLOUD_BACK", new Color(154/255f, 44/255f, 96/255f));
		world6Color.AddColor("CLOUD_FRONT", new Color(210/255f, 52/255f, 123/255f));
		world6Color.AddColor("BRICK_BEAM", new Color(1f, 212/255f, 230/255f, 0.28f));
		world6Color.AddColor("CHECKPOINT", new Color(248/255f, 127/255f, 136/255f));
		world6Color.AddColor("SUNRAYS", new Color(252/255f, 116/255f, 132/255f, 0.72f));
		world6Color.AddColor("FRIEND_SCORES", new Color(248/255f, 127/255f, 136/255f));

		// ------- WORLD_7 -------------
		ColorLevel world7Color = new ColorLevel("LEVEL_6");
		// Back in the chain: this bottom equals LEVEL_5's top.
		world7Color.AddColor("BACKGROUND_BOTTOM", new Color(246/255f, 74/255f, 123/255f));
		world7Color.AddColor("BACKGROUND_TOP", new Color(21/255f, 31/255f, 81/255f));
		world7Color.AddColor("CLOUD_BACK", new Color(218/255f, 51/255f, 100/255f));
		world7Color.AddColor("CLOUD_FRONT", new Color(253/255f, 76/255f, 101/255f));
		world7Color.AddColor("BRICK_BEAM", new Color(1f, 211/255f, 223/255f, 0.14f));
		world7Color.AddColor("CHECKPOINT", new Color(253/255f, 76/255f, 101/255f));
		world7Color.AddColor("SUNRAYS", new Color(251/255f, 132/255f, 168/255f, 0.36f));
		world7Color.AddColor("FRIEND_SCORES", new Color(253/255f, 76/255f, 101/255f));

		// ------- FUTURE -------------
		ColorLevel futureColor = new ColorLevel("LEVEL_LOOP");
		// LEVEL_LOOP's bottom equals LEVEL_6's top.
		futureColor.AddColor("BACKGROUND_BOTTOM", new Color(21/255f, 31/255f, 81/255f));
		futureColor.AddColor("BACKGROUND_TOP", new Color(13/255f, 74/255f, 92/255f));
		futureColor.AddColor("CLOUD_BACK", new Color(54/255f, 196/255f, 232/255f));
		futureColor.AddColor("CLOUD_FRONT", new Color(54/255f, 154/255f, 206/255f));
		futureColor.AddColor("BRICK_BEAM", new Color(195/255f, 241/255f, 1f, 0.14f));
		futureColor.AddColor("CHECKPOINT", new Color(110/255f, 221/255f, 249/255f));
		// LEVEL_LOOP gets no SUNRAYS entry, so it carries seven slots where the other levels carry
		// eight.
		futureColor.AddColor("FRIEND_SCORES", new Color(110/255f, 221/255f, 249/255f));
		
		// Each level is fully built before any is added, and they are added in order from LEVEL_0
		// to LEVEL_LOOP.
		Singleton<ColorManager>.Instance.AddColorLevel(world1Color);
		Singleton<ColorManager>.Instance.AddColorLevel(world2Color);
		Singleton<ColorManager>.Instance.AddColorLevel(world3Color);
		Singleton<ColorManager>.Instance.AddColorLevel(world4Color);			
		Singleton<ColorManager>.Instance.AddColorLevel(world5Color);		
		Singleton<ColorManager>.Instance.AddColorLevel(world6Color);
		Singleton<ColorManager>.Instance.AddColorLevel(world7Color);
		Singleton<ColorManager>.Instance.AddColorLevel(futureColor);
	}
}
