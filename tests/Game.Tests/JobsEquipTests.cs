using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Equipment, the new-server window's other tabs and artifact activation from the main city: each
/// panel opens as its main-city button opens it, and what its buttons call sends the command and
/// shows the result.
/// </summary>
[Collection("engine")]
public class JobsEquipTests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	static string Text(Component panel, string path)
	{
		return panel.transform.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void ArtifactActivation_AStarNotLitYetSendsNothing_ALitStarIsActivated()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("SuperEquip");
			// the activation panel made from its template
			SuperEquipActivity activity = Object.FindObjectsOfType<SuperEquipActivity>().First(a => a.name.EndsWith("(Clone)"));
			Transform stars = Panel<SuperEquipPoint>().transform;
			Assert.Equal("Activate", Text(activity, "txtActivity"));

			// the third star: nothing lights it yet
			stars.Find("points2").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			activity.OnClickActivity();
			city.Frames(5);
			Assert.Equal("Not lit yet", Text(activity, "txtActivity"));
			Assert.Null(city.LastCommand("Artifact.add_artifact_spec"));

			stars.Find("points1").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			activity.OnClickActivity();
			city.Until(() => city.LastCommand("Artifact.add_artifact_spec") != null, "Artifact.add_artifact_spec");
			Assert.Equal(1, (int)city.LastCommand("Artifact.add_artifact_spec")["num"]);
			city.Until(() => DataPort.artifact.GetActivityNum(1) == 2, "the star's activation");
			stars.Find("points1").GetComponent<SuperEquipPointCell>().OnChangeToggle(true);
			Assert.Equal("Activated", Text(activity, "txtActivity"));
		}
	}
}
