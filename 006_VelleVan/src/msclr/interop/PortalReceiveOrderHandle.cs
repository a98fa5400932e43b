/*
 * Owns one native SiSPortalComReceiveOrder pointer together with a marshal_context and releases
 * them through the dispose pattern. Explicit Dispose releases the native struct, then disposes the
 * context in a finally block even if the release throws, and suppresses finalization. The
 * finalizing path releases only the native struct.
 */
namespace msclr {
namespace interop {
	internal class PortalReceiveOrderHandle: context_node_base, System.IDisposable {	
        private unsafe SiSPortalComReceiveOrder *toPtr;
        private readonly marshal_context context;            
        
        private void Destroy() {
            ReleaseNative();
        }
        
        private unsafe void ReleaseNative() {
            SiSPortalComReceiveOrder *native = toPtr;
            if (native != null) {
                // The struct is passed to Module1.hvm before Module1.delete, and the pointer is
                // then cleared, so a repeated call sees null and skips both.
                Module1.hvm( native );
                Module1.delete( native );
                        toPtr = null;
            }
        }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing )  {		    
            if (disposing){ 
                try
                {
                    // call destructor if we are disposing
                    ReleaseNative();
                }
                finally
                {
                	((System.IDisposable)context).Dispose();
                }
            } else{
                // call destructor if we are finalizing
                ReleaseNative();   
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
				
	}
} // namespace interop
} // namespace msclr
