// Stand-in for the DG.Tweening plug-in: the scripts only name the namespace in using lines.
namespace DG.Tweening
{
}
