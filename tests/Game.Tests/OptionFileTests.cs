/*
 * Checks three things about options set through CXMLManager. They are written to the data file
 * under TestData.Path and come back after reloading into a fresh COptionData. A cut-off file is
 * rebuilt with defaults. The stored point keeps the larger score.
 */
using System.IO;
using Xunit;

public class OptionFileTests
{
	private readonly string m_strFile = TestData.Path + "/_BallData.dat";

	[Fact]
	public void WrittenOptionsReloadWithTheSameValues()
	{
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, 0);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, 2);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_SHOESKIND, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_COLORPANTS, 255128000);
		CXMLManager.SetIdentity("ID42");

		// A fresh COptionData before loading makes every checked value come from the file rather
		// than from memory.
		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);

		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_BGM));
		Assert.Equal(2, CXMLManager.GetOptionData(Define.OPTIONTYPE_CAMERAMODE));
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND));
		Assert.Equal(255128000, CXMLManager.GetOptionData(Define.OPTIONTYPE_COLORPANTS));
		Assert.Equal("ID42", CXMLManager.GetIdentity());
		Assert.Equal(1f, CXMLManager.GetItemColor(1).r);
	}

	[Fact]
	public void ACutOffFileIsMadeAnewWithTheDefaultsAndTakesNewOptions()
	{
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, 2);
		// The file ends inside the Option element, so loading it must fall back to defaults, as
		// the camera mode going from 2 back to 1 shows.
		File.WriteAllText(m_strFile, "<OptionData><Option szIdentity=\"ID42\" szRegID=\"KR_12345\" nIDChange=\"0\" nBGM=\"1\"");

		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_CAMERAMODE));
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, 0);

		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_BGM));
	}

	[Fact]
	public void LastScoreKeepsTheLargerScore()
	{
		CXMLManager.Init();
		CXMLManager.ClearScore();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, 30);
		// The lower 12 does not replace 30, either in memory or in the file.
		CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, 12);
		Assert.Equal(30, CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT));

		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(30, CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT));
	}
}
