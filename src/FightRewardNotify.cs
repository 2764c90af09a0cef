/// <summary>
/// Plain data holder for a fight reward message: silver, score, hp, reward type, and two extra
/// silver amounts.
/// </summary>
class FightRewardNotify
{
	public int silver;
	public int score;
	public int hp;
	public int rewardtype;
	public int ruyisilver;
	public int petaddsilver;
}
