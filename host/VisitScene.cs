using System.Linq;
using UnityEngine;

/// <summary>
/// The visits in "Cage": VisitManager with its house-select window and the user button that the list is copied from
/// (its pet is a display-only icon); and, in each scene with MainManager, the player's own home is sent
/// (updateUserOuchiInfo is set in the scene).
/// </summary>
public static class VisitScene
{
	public static void Build()
	{
		SendHome();
		CageManager cage = Object.FindObjectOfType<CageManager>();
		VisitManager visit = cage.visitManager = Scenes.Add<VisitManager>("VisitManager", cage.transform);
		visit.visitWindow = Scenes.Window("VisitWindow", visit.transform);
		VisitUserButton button = Scenes.Add<VisitUserButton>("VisitUserButton", visit.visitWindow.window.transform);
		button.cat = Scenes.Add<CatManager>("Cat", button.transform);
		button.cat.iconFlag = true;
		Scenes.Set(visit, "visitUserButton", button);
		// the house select starts closed: its button wakes when the list is made
		visit.visitWindow.window.SetActive(false);
	}

	/// <summary>The MainManager of the scene being built sends the player's home.</summary>
	public static void SendHome()
	{
		Object.FindObjectsOfType<MainManager>().Last().updateUserOuchiInfo = true;
	}
}
