/*
 * Supplies designer CodeDOM serialization for ActiveX-wrapping controls by handing all work to the
 * serializer registered for the control type's base class. Deserialization then makes one more
 * pass over the assignment statements and applies those that target properties marked with
 * ActiveXControlPropertyAttribute directly to the built object. The two internal subclasses only
 * fix which control type is used to look up that base serializer.
 */
using System;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace NationalInstruments.TestStand.TSDotNetControls
{
	internal class ExprTextBoxExSerializer : ActiveXControlSerializer
	{
		public ExprTextBoxExSerializer() : base( typeof( TSDotNetControls.ExprTextBoxEx ) )
		{
		}
	}

	internal class ComboBoxExSerializer : ActiveXControlSerializer
	{
		public ComboBoxExSerializer() : base( typeof( TSDotNetControls.ComboBoxEx ) )
		{
		}
	}

	public class ActiveXControlSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
	{
		private Type mControlType;

		public ActiveXControlSerializer( Type controlType )
		{
			mControlType = controlType;
		}
		public override object Deserialize(IDesignerSerializationManager manager,
			object codeObject)
		{
			// The base-type serializer builds the object first; the pass below runs only when it
			// returns non-null and codeObject is a statement collection, otherwise the object is
			// returned as built.
			object obj = ((CodeDomSerializer) manager.GetSerializer( mControlType.BaseType, typeof( CodeDomSerializer ) )).Deserialize( manager, codeObject );
			
			if ( obj != null )
			{
                System.CodeDom.CodeStatementCollection statements = codeObject as System.CodeDom.CodeStatementCollection;
				if( statements != null )
				{
					foreach (System.CodeDom.CodeStatement statement in statements)
					{
                        System.CodeDom.CodeAssignStatement assignStatement = statement as System.CodeDom.CodeAssignStatement;
						if (assignStatement != null)
						{
							//first check if left is a property reference
                            System.CodeDom.CodePropertyReferenceExpression targetExpression = assignStatement.Left as System.CodeDom.CodePropertyReferenceExpression;
							// Only statements of the form x.Property = value are considered, and
							// the property is looked up on the runtime type of the built object,
							// not on mControlType.
							if (targetExpression != null)
							{
								//take the property name
								string propertyName = targetExpression.PropertyName;
                                // GetProperty returns null for an unknown name, and such
                                // statements are then skipped.
                                System.Reflection.PropertyInfo controlProperty = obj.GetType().GetProperty(propertyName);

								//check if the property should be set
								if(controlProperty != null && controlProperty.GetCustomAttributes(typeof(ActiveXControlPropertyAttribute), false).Length > 0)
								{
									//check if the right part of the statement is a primitive (string, int, ...)
                                    System.CodeDom.CodePrimitiveExpression valueExpression = assignStatement.Right as System.CodeDom.CodePrimitiveExpression;
									// Literal values such as a string or number go to SetValue
									// unchanged, so their type must fit the property type or
									// SetValue throws.
									if (valueExpression != null)
									{
										controlProperty.SetValue(obj, valueExpression.Value, null);
									}
                                    else if (assignStatement.Right is System.CodeDom.CodeFieldReferenceExpression)
                                    {
                                        System.CodeDom.CodeFieldReferenceExpression value2Expression = assignStatement.Right as System.CodeDom.CodeFieldReferenceExpression;

                                        // Only field references of the form this.name are
                                        // resolved; fields on any other target are skipped.
                                        if (value2Expression.TargetObject is System.CodeDom.CodeThisReferenceExpression)
                                        {
                                            // The field name is looked up as a named instance in
                                            // the manager; when none is held under that name the
                                            // property keeps its current value.
                                            object value = manager.GetInstance(value2Expression.FieldName);
                                            if (value != null) 
                                            {
                                                controlProperty.SetValue(obj, value, null);
                                            }
                                        }
                                    }
								}
							}
						}
					}
				}
			}
            return obj;
		}

		public override object Serialize(IDesignerSerializationManager manager, object component)
		{
			// Adds nothing of its own, so the generated code is exactly what the base type's
			// serializer writes.
			return ((CodeDomSerializer) manager.GetSerializer( mControlType.BaseType, typeof( CodeDomSerializer ) )).Serialize( manager, component );
		}
	}
}
