// Stands in for FingerGestures' TapGesture, the argument of the "OnTap" message (no touch input here; the handler reads nothing from it).
public class TapGesture
{
}
