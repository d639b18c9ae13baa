using System.IO;
using Xunit;

public class OptionFileTests
{
	private readonly string m_strFile = TestData.Path + "/_BallData.dat";

	[Fact]
	public void WrittenOptionsReloadWithTheSameValues()
	{
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTION_BGM, 0);
		CXMLManager.SetOptionData(Define.OPTION_CAMERA_MODE, 2);
		CXMLManager.SetOptionData(Define.OPTION_SHOES_KIND, 1);
		CXMLManager.SetOptionData(Define.OPTION_TILT_ZERO_Y_POS, 255128000);
		CXMLManager.SetIdentity("ID42");

		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);

		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTION_BGM));
		Assert.Equal(2, CXMLManager.GetOptionData(Define.OPTION_CAMERA_MODE));
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTION_SHOES_KIND));
		Assert.Equal(255128000, CXMLManager.GetOptionData(Define.OPTION_TILT_ZERO_Y_POS));
		Assert.Equal("ID42", CXMLManager.GetIdentity());
		Assert.Equal(1f, CXMLManager.GetItemColor(1).r);
	}

	[Fact]
	public void ACutOffFileIsMadeAnewWithTheDefaultsAndTakesNewOptions()
	{
		CXMLManager.Init();
		CXMLManager.SetOptionData(Define.OPTION_CAMERA_MODE, 2);
		File.WriteAllText(m_strFile, "<OptionData><Option szIdentity=\"ID42\" szRegID=\"KR_12345\" nIDChange=\"0\" nBGM=\"1\"");

		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTION_CAMERA_MODE));
		CXMLManager.SetOptionData(Define.OPTION_BGM, 0);

		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTION_BGM));
	}

	[Fact]
	public void LastScoreKeepsTheLargerScore()
	{
		CXMLManager.Init();
		CXMLManager.ClearScore();
		CXMLManager.SetOptionData(Define.OPTION_LAST_SCORE, 30);
		CXMLManager.SetOptionData(Define.OPTION_LAST_SCORE, 12);
		Assert.Equal(30, CXMLManager.GetOptionData(Define.OPTION_LAST_SCORE));

		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(m_strFile);
		Assert.Equal(30, CXMLManager.GetOptionData(Define.OPTION_LAST_SCORE));
	}
}
