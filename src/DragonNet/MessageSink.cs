/*
 * Base dispatcher for cell message sinks. Each Message overload switches on msg.Msg, casts the
 * message with as to the matching argument class, and calls a virtual handler whose default body
 * does nothing, so a derived sink overrides only the messages it handles. The one-argument Message
 * serves callers without element counts and passes TIWElementArgs.Default for MouseChange, while
 * the overload taking description forwards it to every handler. Message types not listed in the
 * switch are ignored.
 */
namespace DragonNet
{
   /// <summary>
   /// Implements a simple IWMessageSink dispatcher object and derived helper overrides.
   ///
   /// </summary>
   /// MessageSinc, adapted from the iwsinkcs object in DotNetSupport.
   ///
   class MessageSink : IWMessageSink
   {
      public MessageSink()
      {
      }

      public virtual void Message(ref TIWMsg msg)
      {
         switch (msg.Msg)
         {
            case MsgType.Render:
               // The as-cast yields null if the message object is not of the expected class, and
               // the handler then receives null.
               Render(msg as TIWDrawState);
               break;

            case MsgType.ElementInformation:
               // A local is needed to pass by ref. Reassigning it inside the handler does not
               // change msg, but changes to fields of the shared object do show through.
               ElementInfoArgs eia = (msg as ElementInfoArgs);
               ElementInformation(ref eia);
               break;

            case MsgType.MouseChange:
               // There is no MouseChange handler without a description, so this path reaches the
               // description overload with the default counts.
               MouseChange((msg as MouseChangeArgs), TIWElementArgs.Default);
               break;

            case MsgType.TitleTip:
               TitleTip(msg as TIWTitleTip);
               break;

            case MsgType.IdealWidth:
               TIWIdealWidth iw = (msg as TIWIdealWidth);
               IdealWidth(ref iw);
               break;
         }
      }

      internal virtual void Render(TIWDrawState ds)
      {
      }

      internal virtual void TitleTip(TIWTitleTip tt)
      {
      }

      internal virtual void IdealWidth(ref TIWIdealWidth iw)
      {
      }

      internal virtual void ElementInformation(ref ElementInfoArgs args)
      {
      }

      /// <summary>
      /// Dispatcher with counts. The description is passed on to each typed handler listed here.
      /// </summary>
      public virtual void Message(ref TIWMsg msg, TIWElementArgs description)
      {
         switch (msg.Msg)
         {
            case MsgType.Render:
               Render(msg as TIWDrawState, description);
               break;
            case MsgType.ElementInformation:
               ElementInfoArgs eia = (msg as ElementInfoArgs);
               ElementInformation(ref eia, description);
               break;
            case MsgType.MouseChange:
               MouseChange((msg as MouseChangeArgs), description);
               break;
            case MsgType.TitleTip:
               TitleTip(msg as TIWTitleTip, description);
               break;
            case MsgType.IdealWidth:
               TIWIdealWidth iw = (msg as TIWIdealWidth);
               IdealWidth(ref iw, description);
               break;
         }
      }

      internal virtual void Render(TIWDrawState ds, TIWElementArgs description)
      {
      }

      internal virtual void TitleTip(TIWTitleTip tt, TIWElementArgs description)
      {
      }

      internal virtual void IdealWidth(ref TIWIdealWidth iw, TIWElementArgs description)
      {
      }

      internal virtual void ElementInformation(ref ElementInfoArgs changeArgs, TIWElementArgs description)
      {
      }

      internal virtual void MouseChange(MouseChangeArgs changeArgs, TIWElementArgs description)
      {
      }
   }
}
