// The game's namespace MindSports: DataInfo.cs and TotalDataInfo.cs import it but use nothing from it,
// so an empty declaration is all they need.
namespace MindSports
{
}
