namespace JALLELIX.Api.Request
{
}
