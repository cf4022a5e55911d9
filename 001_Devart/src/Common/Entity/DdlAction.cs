/*
 * Base for schema actions whose kind is fixed at construction; each is carried out by handing a
 * visitor to Apply.
 */
namespace Devart.Common.Entity
{
  internal abstract class DdlAction
  {
    private SchemaActionKind actionType;

    public DdlAction(SchemaActionKind actionType)
    {
      ActionType = actionType;
    }

    public abstract void Apply(ActionVisitorBase visitor);

    public SchemaActionKind ActionType
    {
      get { return actionType; }
      private set { actionType = value; }
    }
  }
}
