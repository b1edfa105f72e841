// The dinosaur skeleton's scooter animation names, set per dinosaur on its ScooterControl.
[System.Serializable]
public class DinosaurScooterAnimation
{
    public string car_idle;
    public string car_downhill;
    public string car_brake;
    public string car_uphill;
}
