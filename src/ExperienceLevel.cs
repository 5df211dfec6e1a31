/// <summary>
/// The level a total of experience reaches. Level n starts at 50 * n * (n - 1): 0, 100, 300, 600,
/// 1000 and so on, so each level needs 100 more than the one before.
/// </summary>
public class ExperienceLevel {
    public int Level;
    public int BottomBound;
    public int UpperBound;

    public ExperienceLevel(int experience) {
        Level = 1;
        while (StartOf(Level + 1) <= experience) {
            Level++;
        }
        BottomBound = StartOf(Level);
        UpperBound = StartOf(Level + 1);
    }

    private static int StartOf(int level) {
        return 50 * level * (level - 1);
    }
}
