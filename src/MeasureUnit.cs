namespace dalraRa.Common
{
  #if DESKTOP

  /// <summary>Класс, описывающий единицу измерения, в которой размещен ListItem</summary>
  public class MeasureUnit
  {
    public MeasureUnit (string name, string description)
    {
      Name = name;
      Description = description;
    }

    public string Name { get; set; }
    public string Description { get; set; }

    public override string ToString ()
    {
      return Description;
    }
  }

  #endif
}
