namespace renledor.Helper
{
    /// <summary>
    /// 软件注册信息: the codes and contact data sent to the register server, and the serial it returns.
    /// </summary>
    public class RegisterInfo
    {
        public string CustomerCode { get; set; }
        public string VerificationCode { get; set; }
        public string MachineCode { get; set; }
        public string SerialNumber { get; set; }
        public string CName { get; set; }
        public string CTelephone { get; set; }
        public string CEmail { get; set; }
        public string CQQ { get; set; }
        public string CSheng { get; set; }
        public string CShi { get; set; }
    }
}
