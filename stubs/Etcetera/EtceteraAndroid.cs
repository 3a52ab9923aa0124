// Stand-in for the Etcetera Android plugin: the rating dialog is printed and recorded when shown and stays open
// until EtceteraAndroidManager gives its answer, the store page is printed when opened, and the gallery is a folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EtceteraAndroid
{
	public static List<string> reviewsAsked = new List<string>();
	internal static bool reviewOpen;

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		reviewsAsked.Add(title);
		reviewOpen = true;
		Debug.Log("EtceteraAndroid: review dialog shown: " + title + " / " + message);
	}

	public static void openReviewPageInPlayStore(bool isAmazonAppStore) { Debug.Log("EtceteraAndroid: review page opened"); }

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto)) return false;
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(pathToPhoto, Path.Combine(gallery, title + Path.GetExtension(pathToPhoto)), true);
		return true;
	}
}
