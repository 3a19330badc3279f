/// <summary>
/// Table names of the guild science data.
/// </summary>
public static class DBKEY_ST
{
	public const string BASE_SCIENCE_PERSON = "base_science_person";
	public const string BASE_SCIENCE_PERSON_LV = "base_science_person_lv";
}
