// Stand-in for NGUI's UISlider (the NGUI plug-in is not available here): a progress bar the player
// can drag; the game only sets and reads its value.
public class UISlider : UIProgressBar
{
}
