using System;
using System.Runtime.Serialization;
using System.Collections;

namespace TELVILIO
{
  /// <summary>
  /// Element holding a list of selected elements and a qualification text. It reports the SIGLINE
  /// schema.
  /// </summary>
  [Serializable]
	public class RMCSiglineNode : RMCElement, iSerial, ISerializable, IElementSelectionNode
	{
    public IList pRMCElementSelection = new System.Collections.ArrayList();
    public string pQualification = String.Empty;

    public RMCSiglineNode() {}

    public RMCSiglineNode(string name)
    {
      ChangeName(name);
    }

    #region iSerializable Members

    public override string pSerialName
    {
      get { return "TELVILIO.RMCSiglineNode"; }
    }

    public override RightsSchemaID pRightsSchemaID
    {
      get { return RightsSchemaID.SIGLINE; }
    }

    public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      base.GetObjectData(serializationInfo, streamingContext);

      //
      // Add the serial version information. The FullTypeName value is used
      // by the deserializer to determine the type of object to construct
      // during a deserializing operation. Here the type name is stored for
      // self-documenting purposes only.
      //
      serializationInfo.FullTypeName = this.pSerialName;

      // MEMBER DATA
      serializationInfo.AddValue("Qual", this.pQualification);
      // The keys "Qual" and "ElemList" must match the ones the serialization constructor reads.
      serializationInfo.AddValue("ElemList", this.pRMCElementSelection);
    }

    /// <summary>
    /// The base constructor restores inherited state first, in the same order GetObjectData writes
    /// it.
    /// </summary>
    protected RMCSiglineNode(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
      pQualification = serializationInfo.GetString("Qual");
      pRMCElementSelection = (IList) serializationInfo.GetValue("ElemList", typeof(IList));
    }

    #endregion

    #region IElementSelectionNode Members

    public IList SelectedElements
    {
      get { return pRMCElementSelection; }
    }

    #endregion
  }
}
