/// <summary>
/// Five menu page values, numbered 0 to 4 in declared order.
/// </summary>
public enum Page { Main, SelectCharacter, SelectStage, Loading, Scores }
