/// <summary>
/// One leaderboard row from the game's server.
/// </summary>
public class UserModel
{
    public string userId;
    // The score shown in the row.
    public int userIndex;
    public string userName;
    public int userRank;

    public UserModel(string userId, int userIndex, string userName, int userRank)
    {
        this.userId = userId;
        this.userIndex = userIndex;
        this.userName = userName;
        this.userRank = userRank;
    }
}
