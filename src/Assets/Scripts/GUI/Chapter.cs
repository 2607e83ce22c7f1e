/*
 * Fills the two chapter labels at start with localized terms built from ChapterNumber, for example
 * "chapter2" and "chapter2name".
 */
using UnityEngine;
using I2.Loc;

public class Chapter : MonoBehaviour
{
	public int ChapterNumber;
	public TMPro.TextMeshPro labelChapter;
	public TMPro.TextMeshPro labelChapterName;

	void Start ()
	{
		labelChapter.text = LocalizationManager.GetTermTranslation("chapter"+ChapterNumber);
		labelChapterName.text = LocalizationManager.GetTermTranslation("chapter"+ChapterNumber+"name");

	}
	
	void Update ()
	{
		
	}
}
