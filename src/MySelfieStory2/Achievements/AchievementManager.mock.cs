namespace RalmeNex.MySelfieStory2.Achievements
{
}
