using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The stages that are not part of the install: the planet's icons and the download dialog list them.
	/// </summary>
	public static readonly string[] DOWNLOADABLE_STAGES = { "Stage0.1", "Stage0.2" };

	/// <summary>
	/// Where a downloadable stage's bundle is served from; the planet's icon and the download dialog name the same URL,
	/// so the engine's cache answers both alike.
	/// </summary>
	public static string StageBundleUrl(string strStage)
	{
		return "http://stages.example/" + strStage + ".assetbundle";
	}

	/// <summary>
	/// The dialog that asks to download the stages not yet on the device (YES / NO), shows each file's progress and
	/// then that all are downloaded, or the error. Laid out on a dialog layer (it hides itself on Awake and scales in
	/// and out); the caller lists it in its DialogManager's _Dialogs, which shows it by its name "DialogDownload".
	/// </summary>
	public static DialogDownload LayDownloadDialog(GameObject goParent, Vector3 vLocalPos, int nLayer, string[] tStages)
	{
		GameObject go = Make("DialogDownload", goParent, vLocalPos);
		go.layer = nLayer;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		DialogDownload coDialog = go.AddComponent<DialogDownload>();
		coDialog._IsModal = true;
		DialogScaleInOut coInOut = go.AddComponent<DialogScaleInOut>();
		coInOut._FadeInOutTime = 0.3f;
		coDialog._DialogInOut = coInOut;
		coDialog._TextStartDownload = "New stages are ready.\nDownload them now?";
		coDialog._TextAllDownloaded = "All stages downloaded!";
		coDialog._StartTextMesh = MakeText("TextStart", go, new Vector3(0f, 0.5f, -0.1f), coDialog._TextStartDownload);
		coDialog._DownloadTextMesh = MakeText("TextDownload", go, new Vector3(0f, 0.5f, -0.1f), string.Empty);
		coDialog._BtnYes = MakeButton("YES", go, new Vector3(-0.6f, -0.5f, -0.1f), new Vector3(1f, 0.5f, 0.1f)).GetComponent<MeshRenderer>();
		coDialog._BtnNo = MakeButton("NO", go, new Vector3(0.6f, -0.5f, -0.1f), new Vector3(1f, 0.5f, 0.1f)).GetComponent<MeshRenderer>();
		coDialog._Bundles = new DialogDownload.DownloadData[tStages.Length];
		for (int i = 0; i < tStages.Length; ++i)
		{
			coDialog._Bundles[i] = new DialogDownload.DownloadData();
			coDialog._Bundles[i]._DataType = DialogDownload.DownloadData.EDataType.SCENE;
			coDialog._Bundles[i]._Name = tStages[i];
			coDialog._Bundles[i]._Url = StageBundleUrl(tStages[i]);
		}
		return coDialog;
	}

	/// <summary>
	/// The planet's downloadable stages: their icons name their bundle's URL, and the stage panel says such a stage is
	/// not downloaded (and offers no Start) until the engine's cache holds it.
	/// </summary>
	public static void MarkDownloadableStages(PlanetStageIcon[] tIcons)
	{
		foreach (PlanetStageIcon coIcon in tIcons)
		{
			if (System.Array.IndexOf(DOWNLOADABLE_STAGES, coIcon.name) >= 0)
			{
				coIcon._IsDownloable = true;
				coIcon._DownloadURL = StageBundleUrl(coIcon.name);
			}
		}
	}
}
