// Circular box (Academics_circularbox): lists the employee's circulars of the last 30 days and,
// when one is opened, shows it in full and marks it read.
$(function () {
    Academics_circularbox.ShowEmployeeCirculars(function (res) {
        $('#divbody').html(res.error == null ? res.value : res.error.Message);
        ResizeIFrame();
    });
});

function onViewCircularClick(span, serialno) {
    var row = $(span).closest('tr');
    var res = Academics_circularbox.UpdateReadStatus(serialno);
    if (res.error != null) { alert(res.error.Message); return; }
    if (res.value == 'SE') { window.top.location = '../Default.aspx'; return; }
    row.attr('name', '');
    var cells = row.find('td');
    var file = cells.eq(0).attr('name');
    $('#divCircular').remove();
    var view = $("<div id='divCircular'><hr/><b></b><p style='white-space:pre-wrap'></p></div>");
    view.find('b').text(cells.eq(3).text() + ' (' + cells.eq(2).text() + ', ' + cells.eq(1).text() + ')');
    view.find('p').text(cells.eq(4).attr('title'));
    if (file) view.append($("<a target='_blank'>Open the attached file</a>").attr('href', file));
    $('#divbody').append(view);
    ResizeIFrame();
}
