/// <summary>
/// Holds constant identifier strings for Google Play Games leaderboard and achievement calls.
/// SocialManager.ReportScore sends every saved score to the leaderboard_score entry.
/// </summary>
public static class GPGSIds {
  public const string leaderboard_score = "LEADERBOARD_SCORE_ID";
  public const string achievement_red_machine = "ACHIEVEMENT_RED_MACHINE_ID";
  public const string achievement_black_machine = "ACHIEVEMENT_BLACK_MACHINE_ID";
  public const string achievement_100_machine_hits = "ACHIEVEMENT_100_MACHINE_HITS_ID";
  public const string achievement_blue_machine = "ACHIEVEMENT_BLUE_MACHINE_ID";
  public const string achievement_50_machine_hits = "ACHIEVEMENT_50_MACHINE_HITS_ID";
}
