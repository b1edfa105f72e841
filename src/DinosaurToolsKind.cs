// Which tool a ScooterForDinosaur hands out: the stand-up scooter or the unicycle.
public enum DinosaurToolsKind
{
    StandScooter,
    Unicycle
}
